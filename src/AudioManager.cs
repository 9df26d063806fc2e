/*
 * Plays pooled sound effects and a two-source music channel that cross-fades between tracks, all
 * under one root object that Initialize creates and keeps across scene loads. Initialize must run
 * before Update or any play call. Play takes an AudioSource holder from a free list or builds a
 * new one. UpdateSounds runs each frame, returns finished holders to that list, makes effects
 * follow their parents and eases each volume toward the target set through the
 * SoundExternalController returned to callers. A count per uid and a cap on holders in use limit
 * how many effects play at once. Silence mode fades an effect to zero and drops it from its uid's
 * count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using MathUtils;
using UnityEngine;

public class AudioManager
{
    /// <summary>
    /// Holds the AudioListener; UpdateListenerPosition moves it to the camera each frame.
    /// </summary>
    private GameObject _audioListener;
    /// <summary>
    /// Root of the music, listener, ambient, playing-sounds and cached-sounds objects;
    /// DontDestroyOnLoad keeps the whole tree across scenes.
    /// </summary>
    private GameObject _audioManager;
    private AudioEventHandler _audioEventHandler;

    private AmbientSoundManager _ambientSoundManager;
    private Sound _sounds;
    private Music _music;
    private Volume _volume;

    private Camera cameraMain;
    private Transform cameraTransform;

    /// <summary>
    /// Most effects with one uid that may sound at once; silenced effects are not counted.
    /// ShouldPlaySound and SoundSilenceOff enforce it.
    /// </summary>
    public const int sameUidSoundLimit = 2;
    /// <summary>
    /// Cap on holders in usedSoundList, which counts silenced, paused and fading effects too.
    /// </summary>
    public const int anyUidSoundLimit = 10;
    /// <summary>
    /// Default fade in seconds for silencing, and for stopping level sounds at level END.
    /// </summary>
    public const float soundsFadingTime = 1f;
    /// <summary>
    /// Default range for IsTooFarToPlaySound, measured in camera heights and widths: 1.5 lets an
    /// object sit up to one and a half view heights from the camera vertically.
    /// </summary>
    public const float soundsPlayInRange = 1.5f;
    public const float onlyScreenPlayingRange = 0.5f;

    /// <summary>
    /// Uids already warmed by CacheSingleSound, so each is played silently at most once per
    /// manager.
    /// </summary>
    private List<string> cachedSounds = new List<string>();
    /// <summary>
    /// Shared generator for the weighted pick in GetRandomSound.
    /// </summary>
    private System.Random _randomGen = new System.Random();

    /// <summary>
    /// Result of IsSoundPlaying and IsMusicPlaying; JUST_STARTED is reported only in the frame the
    /// effect was started.
    /// </summary>
    public enum SoundState
    {
        PLAYING,
        JUST_STARTED,
        PAUSED,
        NOT_EXIST
    }

    /// <summary>
    /// Handle returned by the play methods. Its object reference is the key for stop, fade and
    /// silence calls. UpdateSounds copies Pitch each frame, and copies Volume unless a fading
    /// StopSound has taken over, so callers can change these while the sound plays. Uid is the uid
    /// of the clip actually chosen.
    /// </summary>
    public class SoundExternalController
    {
        public SoundExternalController(float pitch, float volume, string uid)
        {
            _pitch = pitch;
            _volume = volume;
            _uid = uid;
        }

        public float Pitch
        {
            get { return _pitch; }
            set { _pitch = value; }
        }

        public float Volume
        {
            get { return _volume; }
            set { _volume = value; }
        }

        public string Uid
        {
            get { return _uid; }
        }

        private float _volume;
        private float _pitch = 1f;
        private string _uid;
    }

    private class Sound
    {
        /// <summary>
        /// One reusable holder with its own GameObject and AudioSource; Play resets its per-play
        /// fields on each reuse.
        /// </summary>
        public class SoundEffect
        {
            public SoundEffect(string name)
            {
                gameObject = new GameObject(name);
            }

            /// <summary>
            /// Null for silent cache warm-ups; PlaySound and PlaySoundAtPosition set it after Play
            /// returns.
            /// </summary>
            public SoundExternalController externalController;

            public GameObject gameObject;
            public AudioSource source;
            public string uid;

            /// <summary>
            /// Followed every frame by UpdateSounds; Play and ChangeSoundParent leave it non-null
            /// only when the parent has a ComponentAudio.
            /// </summary>
            public GameObject parentGameObject;
            public bool paused;
            /// <summary>
            /// Eased toward targetVolume over volumeFadingTime seconds, then multiplied by the
            /// global and sound volumes.
            /// </summary>
            public float currentVolume;
            public float targetVolume;
            public SoundVolumeState volumeState;
            public float volumeFadingTime;
            /// <summary>
            /// Set by a fading StopSound: the target stays at zero instead of following the
            /// controller, and the source stops once currentVolume reaches 0.
            /// </summary>
            public bool turnOffOnZero;
            /// <summary>
            /// While set, the effect eases toward zero but keeps playing and is left out of
            /// soundUidCounter.
            /// </summary>
            public bool silenceMode;

            public int beginFrame;

            /// <summary>
            /// Its ConnectedSounds is raised when an effect attaches to the parent and lowered when
            /// the effect finishes or is reparented.
            /// </summary>
            public ComponentAudio parentComponentAudio;
        }

        public GameObject playingSoundsGameObject;
        public GameObject cachedSoundsGameObject;
        /// <summary>
        /// Holders in use, whether playing, paused, silenced or stopped and waiting to be recycled
        /// on the next UpdateSounds.
        /// </summary>
        public List<SoundEffect> usedSoundList;
        /// <summary>
        /// Idle holders, parked under cachedSoundsGameObject and reused last-in first-out.
        /// </summary>
        public List<SoundEffect> nonUsedSoundList;
        /// <summary>
        /// Number of in-use, non-silenced effects per requested uid; Play adds one, silencing or
        /// finishing takes one away.
        /// </summary>
        public Dictionary<string, int> soundUidCounter;
        public bool pause;
    }

    /// <summary>
    /// trackPlaying is the incoming track and trackFadingOut the outgoing one;
    /// StartMusicInternalCoroutine swaps the two sources on every track change.
    /// </summary>
    private class Music
    {
        public AudioSource trackPlaying;
        public AudioSource trackFadingOut;
    }

    private class Volume
    {
        /// <summary>
        /// User settings that multiply into every effect and music volume.
        /// </summary>
        public float soundVolume = 1f;
        public float musicVolume = 1f;

        /// <summary>
        /// Global level, eased by UpdateVolume from currentVolume toward targetVolume over
        /// globalVolumeChangeTimeLeft seconds.
        /// </summary>
        public float currentVolume;
        public float targetVolume;
        public float globalVolumeChangeTimeLeft;
        /// <summary>
        /// Volume of the outgoing track at the swap, stored without the musicVolume factor.
        /// </summary>
        public float fadingOutVolumeStart;

        public float fadingInCurrentTime;
        public float fadingOutCurrentTime;
        public float fadingOutDelay;
        public float fadingInDelay;
        public float fadeTime;
    }

    /// <summary>
    /// Order matters here: _volume and both music sources exist before the MusicVolume setter calls
    /// Play or Stop on trackPlaying. The sound lists exist before the CacheSound calls, which go
    /// through Play.
    /// </summary>
    public void Initialize()
    {
        _audioManager = new GameObject("audioManager");
        UnityEngine.Object.DontDestroyOnLoad(_audioManager);

        GameObject trackM = new GameObject("music");
        trackM.transform.parent = _audioManager.transform;

        _audioListener = new GameObject("audioListener");
        _audioListener.transform.parent = _audioManager.transform;

        GameObject ambObject = new GameObject("ambientSoundManager");
        ambObject.transform.parent = _audioManager.transform;
        ambObject.transform.position = Vector3.zero;
        _ambientSoundManager = ambObject.AddComponent<AmbientSoundManager>();

        _volume = new Volume();
        _music = new Music();
        _sounds = new Sound();
        _sounds.playingSoundsGameObject = new GameObject("playing sounds");
        _sounds.playingSoundsGameObject.transform.parent = _audioManager.transform;

        _sounds.cachedSoundsGameObject = new GameObject("cached sounds");
        _sounds.cachedSoundsGameObject.transform.parent = _audioManager.transform;
        _sounds.soundUidCounter = new Dictionary<string, int>();

        GameObject track1 = new GameObject("track1");
        track1.transform.parent = trackM.transform;
        _music.trackPlaying = track1.AddComponent<AudioSource>();
        _music.trackPlaying.playOnAwake = false;
        _music.trackPlaying.loop = true;
        _music.trackPlaying.volume = 0;
        _music.trackPlaying.spatialBlend = 0;
        _music.trackPlaying.priority = 0;
          
        GameObject track2 = new GameObject("track2");
        track2.transform.parent = trackM.transform;
        _music.trackFadingOut = track2.AddComponent<AudioSource>();
        _music.trackFadingOut.playOnAwake = false;
        _music.trackFadingOut.loop = true;
        _music.trackFadingOut.volume = 0;
        _music.trackFadingOut.spatialBlend = 0;
        _music.trackFadingOut.priority = 0;

        MusicVolume = Singleton.DataViewer.ApplicationSettings.GetMusicVolumeForMode(Singleton.DataManager.ProfileManager.Viewer.IsMusicEnabled());
        SoundVolume = Singleton.DataViewer.ApplicationSettings.GetSoundVolumeForMode(
            Singleton.DataManager.ProfileManager.Viewer.IsSoundEnabled());

        // Full global volume at once, with no fade.
        SetVolume(1, 0);

        _audioListener.AddComponent<AudioListener>();


        // Created after the MusicVolume and SoundVolume setters run but before CacheSound, because
        // CacheSingleSound calls Play, which reads and fills these lists.
        _sounds.usedSoundList = new List<Sound.SoundEffect>();
        _sounds.nonUsedSoundList = new List<Sound.SoundEffect>();

        _audioEventHandler = new AudioEventHandler();

        // Level ENTER and END are handled in OnLevelStaticManagers.
        Singleton.SceneManager.OnLevelStaticManagers += OnLevelStaticManagers;

        // Common sounds
        Singleton.AudioManager.CacheSound("uiButtonClick");
        // Each CacheSound call plays the clip at volume 0 and silences it at once, so the clip is
        // loaded and a pooled holder exists before the first real use.
        Singleton.AudioManager.CacheSound("uiInventoryWindowOpen");
        Singleton.AudioManager.CacheSound("uiInventoryWindowClose");
        Singleton.AudioManager.CacheSound("jingleLevelSuccess");
        Singleton.AudioManager.CacheSound("jingleLevelFail");
        Singleton.AudioManager.CacheSound("uiWinAplause");
        Singleton.AudioManager.CacheSound("rankStar");
        Singleton.AudioManager.CacheSound("cashCollect");
        Singleton.AudioManager.CacheSound("uiBoxLoop");
        Singleton.AudioManager.CacheSound("uiCardBronze");
        Singleton.AudioManager.CacheSound("uiCardSilver");
        Singleton.AudioManager.CacheSound("uiCardGold");
        Singleton.AudioManager.CacheSound("uiCardPlatinum");
    }

    /// <summary>
    /// ENTER readies the event handler and the ambient manager. END fades out every effect still in
    /// use.
    /// </summary>
    private void OnLevelStaticManagers(SceneManager.LevelStatePhase phase)
    {
        switch (phase)
        {
            case SceneManager.LevelStatePhase.ENTER:
                {
                    _audioEventHandler.Initialize();
                    _ambientSoundManager.Initialize();
                    // Removing the handler before adding it keeps repeated ENTER phases from
                    // subscribing it twice.
                    Singleton.DataManager.ProfileManager.OnProfileDataRefresh -= OnProfileDataRefresh;
                    Singleton.DataManager.ProfileManager.OnProfileDataRefresh += OnProfileDataRefresh;

                    break;
                }
            case SceneManager.LevelStatePhase.END:
                {
                    _audioEventHandler.Deinitialize();
                    if (_sounds.usedSoundList.Count == 0)
                    {
                        return;
                    }

                    for (int c = 0; c < _sounds.usedSoundList.Count; c++)
                    {
                        // A paused effect is not playing, so it is stopped outright and unpaused;
                        // UpdateSounds then sees it as finished and pools it.
                        if (_sounds.usedSoundList[c].paused)
                        {
                            _sounds.usedSoundList[c].source.Stop();
                            _sounds.usedSoundList[c].paused = false;
                        }

                        // Cleared so the effect no longer follows a level object while it fades
                        // out.
                        _sounds.usedSoundList[c].parentGameObject = null;
                        StopSound(_sounds.usedSoundList[c].externalController, soundsFadingTime);
                    }

                    break;
                }
        }
    }

    void OnProfileDataRefresh(DataManager.ProfileDataManager.ProfileData profileData)
    {
        // The MusicVolume setter may also start or stop the music track here.
        SoundVolume = profileData.OptionsData.SoundVolume.Value;
        MusicVolume = profileData.OptionsData.MusicVolume.Value;
    }

    /// <summary>
    /// Must be called by the owner once per frame. Camera.main is looked up again only while no
    /// camera is cached.
    /// </summary>
    public void Update()
    {
        if (cameraMain == null)
        {
            cameraMain = Camera.main;
            cameraTransform = cameraMain == null ? null : cameraMain.transform;
        }

        UpdateListenerPosition();
        UpdateSounds();
        UpdateVolume();
        // UpdateVolume has just written this source's volume; once its fade reaches 0 the outgoing
        // track is stopped rather than left playing silently.
        if (_music.trackFadingOut.volume == 0f)
        {
            _music.trackFadingOut.Stop();
        }

        _audioEventHandler.Update();
    }

    /// <summary>
    /// First eases the global level, then fades music in and out. Fade-in example: fadeTime 2 and
    /// fadingInCurrentTime 0.5 give a progress of 0.25. That value goes through Progress.Linear and
    /// becomes the Lerp factor from 0 to the global level, which is then scaled by musicVolume.
    /// </summary>
    private void UpdateVolume()
    {
        Interpolation.ValueChange volumeChange =
            Interpolation.InterpolateInRealTime(_volume.currentVolume, _volume.targetVolume, _volume.globalVolumeChangeTimeLeft);
        _volume.currentVolume = volumeChange._value;
        _volume.globalVolumeChangeTimeLeft = volumeChange._timeLeft;

        float deltaTime = Singleton.TimeMachine.deltaTimeReal;

        if (deltaTime > 1f) // this is happen at first frame after "resume" after "pause" on android when "receive"
        {
            // Treating such a frame as zero time keeps one long real-time gap from jumping every
            // fade to its end.
            deltaTime = 0f;
        }

        if (_volume.fadingInDelay == 0f)
        {
            float progress = (_volume.fadingInCurrentTime / _volume.fadeTime);
            _music.trackPlaying.volume =
                Mathf.Lerp(0, _volume.currentVolume, MathUtils.Progress.Linear(progress));

            _music.trackPlaying.volume *= _volume.musicVolume;
            // Time advances and is clamped at fadeTime; the equality test stops the advance once
            // the fade is complete.
            if (_volume.fadingInCurrentTime != _volume.fadeTime)
            {
                float fadingInCurrentTime = _volume.fadingInCurrentTime + deltaTime;
                _volume.fadingInCurrentTime = fadingInCurrentTime > _volume.fadeTime
                    ? _volume.fadeTime
                    : fadingInCurrentTime;
            }
        }
        else
        {
            // The delay counts down and is clamped at 0; the fade-in starts on the frame after it
            // reaches 0.
            _volume.fadingInDelay -= deltaTime;
            if (_volume.fadingInDelay < 0f)
            {
                _volume.fadingInDelay = 0f;
            }
        }

        if (_volume.fadingOutDelay == 0)
        {
            if (_music.trackFadingOut.isPlaying)
            {
                // Progress runs from 1 down to 0. With a fadeTime of 0 the volume drops to 0 at
                // once, and Update then stops the source.
                float progress = _volume.fadeTime == 0f ? 0f : 1 - (_volume.fadingOutCurrentTime / _volume.fadeTime);
                _music.trackFadingOut.volume =
                    Mathf.Lerp(0, _volume.fadingOutVolumeStart, MathUtils.Progress.Linear(progress));

                _music.trackFadingOut.volume *= _volume.musicVolume;

                if (_volume.fadingOutCurrentTime != _volume.fadeTime)
                {
                    float fadingOutCurrentTime = _volume.fadingOutCurrentTime + deltaTime;
                    _volume.fadingOutCurrentTime = fadingOutCurrentTime > _volume.fadeTime
                        ? _volume.fadeTime
                        : fadingOutCurrentTime;
                }
            }
        }
        else
        {
            _volume.fadingOutDelay -= deltaTime;
            if (_volume.fadingOutDelay < 0f)
            {
                _volume.fadingOutDelay = 0f;
            }
        }
    }

    /// <summary>
    /// Keeps the listener on the camera. In the game scene z is set from the orthographic size: a
    /// size of 10 gives z = -6.6.
    /// </summary>
    private void UpdateListenerPosition()
    {
        if (cameraMain == null)
        {
            return;
        }

        Vector3 listenerPosition = cameraTransform.position;

        if (Singleton.SceneManager.GetSceneType() == SceneManager.ESceneType.SCENE_GAME)
        {
            listenerPosition.z = -cameraMain.orthographicSize * 0.66f;
        }

        _audioListener.transform.position = listenerPosition;
        // Play and UpdateSounds assign world positions to localPosition; the two agree only while
        // this root stays at the origin.
        _audioManager.transform.position = Vector3.zero;
    }

    /// <summary>
    /// Per effect, this recycles finished holders, follows the parent, applies the controller's
    /// pitch and target, eases the volume and writes the final source volume.
    /// </summary>
    private void UpdateSounds()
    {
        if (_sounds.usedSoundList.Count == 0)
        {
            return;
        }

        for (int i = 0; i < _sounds.usedSoundList.Count; i++)
        {
            Sound.SoundEffect sound = _sounds.usedSoundList[i];
            AudioSource source = sound.source;
            // Not paused and not playing means finished: the holder goes back to the pool. i is
            // decremented after RemoveAt so the next entry is not skipped.
            if (!sound.paused && !source.isPlaying)
            {
                if (sound.parentGameObject != null)
                {
                    sound.parentComponentAudio.ConnectedSounds--;
                }

                sound.gameObject.transform.parent = _sounds.cachedSoundsGameObject.transform;
                _sounds.nonUsedSoundList.Add(sound);
                // Silenced effects already left the uid count in SoundSilenceOn, so only
                // non-silenced ones are taken off here.
                if (!sound.silenceMode)
                {
                    ChangeSoundCounter(sound.uid, -1);
                }

                _sounds.usedSoundList.RemoveAt(i);
                i--;
                continue;
            }

            if (sound.parentGameObject != null)
            {
                sound.gameObject.transform.localPosition = sound.parentGameObject.transform.position;
            }

            // Controller-less effects, such as cache warm-ups played at volume 0, are stopped here
            // and pooled on the next frame.
            if (sound.externalController == null)
            {
                if (sound.targetVolume == 0)
                {
                    sound.source.Stop();
                    continue;
                }
            }

            source.pitch = sound.externalController.Pitch;
            // Unless a fading StopSound is running, the controller's Volume becomes the target
            // each frame, eased over whatever volumeFadingTime remains.
            if (!sound.turnOffOnZero)
            {
                sound.targetVolume = sound.externalController.Volume;
            }

            // Silence eases toward 0 but leaves targetVolume untouched, so SoundSilenceOff can
            // ease back to it.
            if (!sound.silenceMode)
            {
                Interpolation.ValueChange volumeChange =
                    Interpolation.InterpolateInRealTime(sound.currentVolume, sound.targetVolume, sound.volumeFadingTime);

                // The direction is recorded so StopSound and SoundSilenceOn can keep a shorter
                // fade-out already under way.
                sound.volumeState = CalculateVolumeState(sound.currentVolume, volumeChange._value);
                sound.currentVolume = volumeChange._value;
                sound.volumeFadingTime = volumeChange._timeLeft;
            }
            else
            {
                Interpolation.ValueChange volumeChange =
                    Interpolation.InterpolateInRealTime(sound.currentVolume, 0, sound.volumeFadingTime);

                sound.volumeState = CalculateVolumeState(sound.currentVolume, volumeChange._value);
                sound.currentVolume = volumeChange._value;
                sound.volumeFadingTime = volumeChange._timeLeft;
            }

            if (sound.turnOffOnZero && sound.currentVolume == 0)
            {
                sound.source.Stop();
            }

            // Example: a global level of 1, soundVolume 0.8 and currentVolume 0.5 give a source
            // volume of 0.4.
            source.volume = _volume.currentVolume * _volume.soundVolume * sound.currentVolume;
        }
    }

    /// <summary>
    /// A time of 0 sets the global level at once. Any other time sets only the target, and
    /// UpdateVolume eases toward it over that many seconds.
    /// </summary>
    public void SetVolume(float volume, float time)
    {
        if (time == 0f)
        {
            _volume.globalVolumeChangeTimeLeft = 0;
            _volume.targetVolume = volume;
            _volume.currentVolume = volume;
        }
        else
        {
            _volume.targetVolume = volume;
            _volume.globalVolumeChangeTimeLeft = time;
        }
    }

    // SOUND
    public float SoundVolume
    {
        // Only stored here; Play and UpdateSounds apply it to source volumes, so a change reaches
        // playing effects on the next frame.
        get { return _volume.soundVolume; }
        set { _volume.soundVolume = value; }
    }

    // MUSIC
    public float MusicVolume
    {
        get => _volume.musicVolume;
        set
        {
            _volume.musicVolume = value;
            // Zero stops the music. Any other value starts it if it is stopped, except on devices
            // where music is never played.
            if (value == 0)
            {
                _music.trackPlaying.Stop();
            }
            else
            {
                if (!Singleton.DataViewer.DeviceData.IsThisPrehistoricDevice() && !_music.trackPlaying.isPlaying)
                {
                    _music.trackPlaying.Play();
                }
            }
        }
    }

    /// <summary>
    /// Returns the eased global level, without the sound or music setting.
    /// </summary>
    public float GetVolume()
    {
        return _volume.currentVolume;
    }

    /// <summary>
    /// Does nothing when IsThisPrehistoricDevice is true. The coroutine's first step runs inside
    /// this call, so a clip found in Resources is switched in before PlayMusic returns.
    /// </summary>
    public void PlayMusic(string uid, float fadingTime)
    {
        if (Singleton.DataViewer.DeviceData.IsThisPrehistoricDevice())
        {
            return;
        }

        Singleton.Instance.StartCoroutine(StartMusicInternalCoroutine(uid, fadingTime));
    }

    /// <summary>
    /// The clip is looked up in Resources at the track data path first. If that fails, the file
    /// name without extension is loaded from the music bundle. A null uid or a failed load falls
    /// back to menuTheme.
    /// </summary>
    private IEnumerator StartMusicInternalCoroutine(string uid, float fadingTime)
    {
        AudioClip musicClip;
        bool musicLoaded = true;
        if (uid != null)
        {
            string trackDataString = Singleton.DataManager.GetTrackData(uid);
            musicClip = Resources.Load(trackDataString) as AudioClip;
            if (musicClip == null)
            {
                musicLoaded = false;
                string cliptName = Path.GetFileNameWithoutExtension(trackDataString);

                // Sets musicLoaded even on failure so the wait below ends; the clip then stays
                // null and the menu theme is used.
                Action<bool, UnityEngine.Object[]> callback = (success, objects) =>
                {
                    if (success)
                    {
                        musicClip = objects[0] as AudioClip;
                    }

                    musicLoaded = true;

                    return;
                };
                string musicBundleName = Singleton.DataViewer.PrefabData.GetMusicBundleName();
                Singleton.Instance.StartCoroutine(
                    Singleton.ResourceCacheManager.LoadBundle(musicBundleName,
                        ResourceCacheManager.AssetType.AUDIO_CLIP, callback, cliptName));
            }
        }
        else
        {
            musicClip = null;
        }

        while (!musicLoaded)
        {
            yield return new WaitForEndOfFrame();
        }

        if (musicClip == null) // Loading menu theme if no music selected.
        {
            string trackDataString = Singleton.DataManager.GetTrackData("menuTheme");
            musicClip = Resources.Load(trackDataString) as AudioClip;
        }

        // The same clip already playing leaves everything unchanged, so repeated calls do not
        // restart the track.
        if (_music.trackPlaying.clip != musicClip)
        {
            _volume.fadingOutDelay = 0f;

            // With no earlier clip, the fade-in starts at once. Otherwise it waits half of
            // fadingTime: for 2 s, the old track fades out over 2 s from now, and the new one
            // starts fading in after 1 s and takes 2 s.
            if (_music.trackPlaying.clip == null)
            {
                _volume.fadingInDelay = 0f;
            }
            else
            {
                _volume.fadingInDelay = fadingTime * 0.5f;
            }

            // The swap lets the old track carry on from its current volume as the fading-out
            // source.
            AudioSource temp = _music.trackFadingOut;
            _music.trackFadingOut = _music.trackPlaying;
            _music.trackPlaying = temp;

            // Divided by musicVolume because UpdateVolume multiplies it back in: a volume of 0.3
            // with musicVolume 0.6 stores 0.5.
            _volume.fadingOutVolumeStart = _volume.musicVolume == 0f ? 0f : _music.trackFadingOut.volume / _volume.musicVolume;
            // The reused source is silenced before it gets the new clip so the fade-in starts from
            // 0.
            _music.trackPlaying.Stop();
            _music.trackPlaying.volume = 0f;
            _music.trackPlaying.clip = musicClip;
            // At music volume 0 the track is only loaded; the MusicVolume setter starts it later.
            if (MusicVolume != 0.0f)
            {
                _music.trackPlaying.Play();
            }

            _volume.fadingInCurrentTime = 0f;
            _volume.fadingOutCurrentTime = 0f;
            _volume.fadeTime = fadingTime;

            yield return null;
        }
    }

    // SOUNDS
    public AudioManager.SoundExternalController PlaySound(string uid, GameObject parent = null,
        float volume = 1f, bool looping = false)
    {
        // Returns null when a limit is reached or no clip data exists. For a random group, Play
        // counts the requested uid while the controller's Uid is the member picked.
        if (!ShouldPlaySound(uid))
        {
            return null;
        }

        SelectedClip selectedClip = GetAudioClip(uid);

        if (selectedClip == null)
        {
            return null;
        }

        Sound.SoundEffect effect = Play(selectedClip.clip, parent, volume, looping, uid);
        // A parent whose Renderer is not visible silences the effect at once, which also takes it
        // out of the uid count.
        SilenceIfInvisible(effect);
        effect.externalController = new SoundExternalController(1f, volume, selectedClip.uid);
        return effect.externalController;
    }

    /// <summary>
    /// A random group is cached member by member; any other uid is cached directly.
    /// </summary>
    public void CacheSound(string uid, GameObject parent = null)
    {
        List<RandomSoundData> randomSoundsData = Singleton.DataManager.GetRandomSoundData(uid);
        if (randomSoundsData != null)
        {
            for (int i = 0; i < randomSoundsData.Count; i++)
            {
                CacheSingleSound(randomSoundsData[i].uid);
            }
        }
        else
        {
            CacheSingleSound(uid);
        }
    }

    /// <summary>
    /// The uid is marked cached before the lookup, so one without data is not tried again. Play
    /// adds to the counter and SoundSilenceOn with zero fade removes it. UpdateSounds then stops
    /// the controller-less effect, whose target is 0, and pools the holder.
    /// </summary>
    private void CacheSingleSound(string uid, GameObject parent = null)
    {
        if (cachedSounds.Contains(uid))
        {
            return;
        }
        cachedSounds.Add(uid);

        SelectedClip selectedClip = GetAudioClip(uid);
        if (selectedClip == null)
        {
            return;
        }

        Sound.SoundEffect effect = Play(selectedClip.clip, parent, 0f, false, uid);
        SoundSilenceOn(effect, 0);
    }

    /// <summary>
    /// Plays at a fixed world point with full 3D blend and no parent, so the effect does not move
    /// or get silenced when out of view.
    /// </summary>
    public AudioManager.SoundExternalController PlaySoundAtPosition(string uid,
        Vector3 position, float volume = 1f)
    {
        if (!ShouldPlaySound(uid))
        {
            return null;
        }

        SelectedClip selectedClip = GetAudioClip(uid);
        if (selectedClip == null)
        {
            return null;
        }

        Sound.SoundEffect effect = Play(selectedClip.clip, null, volume, false, uid);
        effect.gameObject.transform.localPosition = position;
        effect.source.spatialBlend = 1f;

        effect.externalController = new SoundExternalController(1f, volume, selectedClip.uid);
        return effect.externalController;
    }

    /// <summary>
    /// Checks only trackPlaying. The track matches when its data path ends with the clip name. A
    /// matching source that is stopped, including at music volume 0, reports PAUSED.
    /// </summary>
    public AudioManager.SoundState IsMusicPlaying(string uid)
    {
        string trackDataString = Singleton.DataManager.GetTrackData(uid);
        if (_music.trackPlaying == null)
        {
            return SoundState.NOT_EXIST;
        }

        if (_music.trackPlaying.clip == null)
        {
            return SoundState.NOT_EXIST;
        }

        if (!trackDataString.EndsWith(_music.trackPlaying.clip.name))
        {
            return SoundState.NOT_EXIST;
        }

        if (!_music.trackPlaying.isPlaying)
        {
            return SoundState.PAUSED;
        }

        return SoundState.PLAYING;
    }

    /// <summary>
    /// Matches the requested uid and the same parent, where null matches parentless effects. The
    /// first match with a definite state wins; a stopped, unpaused entry awaiting recycling is
    /// passed over.
    /// </summary>
    public AudioManager.SoundState IsSoundPlaying(string uid, GameObject parent)
    {
        if (_sounds.usedSoundList.Count == 0)
        {
            return SoundState.NOT_EXIST;
        }

        foreach (Sound.SoundEffect sound in _sounds.usedSoundList)
        {
            if (sound.parentGameObject == parent && sound.uid == uid)
            {
                if (sound.beginFrame == Time.frameCount)
                {
                    return SoundState.JUST_STARTED;
                }

                if (sound.source.isPlaying)
                {
                    return SoundState.PLAYING;
                }

                if (sound.paused)
                {
                    return SoundState.PAUSED;
                }
            }
        }

        return SoundState.NOT_EXIST;
    }

    /// <summary>
    /// Same checks as the overload above, but the match is by controller reference.
    /// </summary>
    public AudioManager.SoundState IsSoundPlaying(SoundExternalController key)
    {
        if (_sounds.usedSoundList.Count == 0)
        {
            return SoundState.NOT_EXIST;
        }

        foreach (Sound.SoundEffect sound in _sounds.usedSoundList)
        {
            if (sound.externalController == key)
            {
                if (sound.beginFrame == Time.frameCount)
                {
                    return SoundState.JUST_STARTED;
                }

                if (sound.source.isPlaying)
                {
                    return SoundState.PLAYING;
                }

                if (sound.paused)
                {
                    return SoundState.PAUSED;
                }
            }
        }

        return SoundState.NOT_EXIST;
    }

    /// <summary>
    /// Stops every match at once; UpdateSounds returns the holders to the pool on the next frame.
    /// </summary>
    public void StopSounds(string uid, GameObject parent)
    {
        if (_sounds.usedSoundList.Count == 0)
        {
            return;
        }

        foreach (Sound.SoundEffect sound in _sounds.usedSoundList)
        {
            if (sound.parentGameObject == parent && sound.uid == uid)
            {
                sound.source.Stop();
            }
        }
    }

    /// <summary>
    /// Acts only on the first match. A fade of 0 stops the effect at once. Otherwise a shorter
    /// fade-out already under way is kept: 0.3 s left with fadingOut 1 stays 0.3 s.
    /// </summary>
    public void StopSound(SoundExternalController key, float fadingOut = 0f)
    {
        if (_sounds.usedSoundList.Count == 0)
        {
            return;
        }

        foreach (Sound.SoundEffect sound in _sounds.usedSoundList)
        {
            if (sound.externalController == key)
            {
                if (fadingOut == 0f)
                {
                    sound.source.Stop();
                }
                else
                {
                    if (!(sound.volumeState == SoundVolumeState.FADING_OUT && sound.volumeFadingTime < fadingOut))
                    {
                        sound.volumeFadingTime = fadingOut;
                    }

                    sound.targetVolume = 0f;
                    sound.turnOffOnZero = true;
                }

                return;
            }
        }
    }

    // ////// PRIVATE
    // SOUND

    private Sound.SoundEffect Play(AudioClip clip, GameObject parent, float volume, bool looping,
        string soundUid)
    {
        // Reuses the last idle holder when one exists, or else builds a new GameObject and
        // AudioSource with linear rolloff and no Doppler.
        int freeSoundsCount = _sounds.nonUsedSoundList.Count;
        Sound.SoundEffect soundEffect;
        if (freeSoundsCount > 0)
        {
            soundEffect = _sounds.nonUsedSoundList[freeSoundsCount - 1];
            _sounds.usedSoundList.Add(soundEffect);
            _sounds.nonUsedSoundList.RemoveAt(freeSoundsCount - 1);
        }
        else
        {
            soundEffect = new Sound.SoundEffect("sound");
            _sounds.usedSoundList.Add(soundEffect);
            soundEffect.source = soundEffect.gameObject.AddComponent<AudioSource>();
            soundEffect.source.spread = 50f; // чтобы не узко было
            soundEffect.source.playOnAwake = false;
            soundEffect.source.loop = false;
            soundEffect.source.rolloffMode = AudioRolloffMode.Linear;
            soundEffect.source.dopplerLevel = 0f;
        }

        // A parent without ComponentAudio is dropped, and the effect plays 2D.
        if (parent != null)
        {
            ComponentAudio componentAudio = parent.GetComponent<ComponentAudio>();
            if (componentAudio != null)
            {
                soundEffect.gameObject.transform.localPosition = parent.transform.position;
                soundEffect.source.spatialBlend = 1f;
                soundEffect.parentComponentAudio = componentAudio;
                soundEffect.parentComponentAudio.ConnectedSounds++;
            }
            else
            {
                parent = null;
                soundEffect.source.spatialBlend = 0f;
            }
        }

        // Every per-play field is reset because the holder may carry state from an earlier sound.
        soundEffect.beginFrame = Time.frameCount;
        soundEffect.gameObject.transform.parent = _sounds.playingSoundsGameObject.transform;
        soundEffect.turnOffOnZero = false;
        soundEffect.volumeState = SoundVolumeState.STABLE;

        AudioSource source = soundEffect.source;

        // Set now so the source is right before the next UpdateSounds recomputes it.
        source.volume = _volume.currentVolume * _volume.soundVolume * volume;

        soundEffect.uid = soundUid;
        soundEffect.externalController = null;
        soundEffect.parentGameObject = parent;
        soundEffect.paused = false;
        soundEffect.volumeFadingTime = 0f;
        soundEffect.targetVolume = volume;
        soundEffect.silenceMode = false;
        soundEffect.currentVolume = volume;

        source.clip = clip;
        source.loop = looping;

        source.Play();

        // Counted even for silent warm-ups; CacheSingleSound takes the count back off by
        // silencing.
        ChangeSoundCounter(soundUid, 1);

        return soundEffect;
    }

    /// <summary>
    /// Weighted pick. Frequencies 1 and 3 sum to 4, and Next draws from 1 to 4: a draw of 1 picks
    /// the first member, 2 to 4 the second. An empty list returns null.
    /// </summary>
    string GetRandomSound(List<RandomSoundData> randomSounds)
    {
        int soundsCount = randomSounds.Count;

        if (soundsCount == 0)
        {
            return null;
        }

        int sumOfFreq = 0;
        for (int i = 0; i < soundsCount; i++)
        {
            sumOfFreq += randomSounds[i].frequency;
        }

        int freq = _randomGen.Next(1, sumOfFreq + 1);

        for (int i = 0; i < soundsCount; i++)
        {
            freq -= randomSounds[i].frequency;
            if (freq <= 0)
            {
                return randomSounds[i].uid;
            }
        }

        return null;
    }

    /// <summary>
    /// Silences every in-use effect attached to parent, using the default fade.
    /// </summary>
    public void GameObjectSilenceOn(GameObject parent)
    {
        if (_sounds.usedSoundList.Count == 0)
        {
            return;
        }

        foreach (Sound.SoundEffect sound in _sounds.usedSoundList)
        {
            if (sound.parentGameObject == parent)
            {
                SoundSilenceOn(sound);
            }
        }
    }

    /// <summary>
    /// Unsilences every in-use effect attached to parent; each may be stopped if its uid is over
    /// the limit.
    /// </summary>
    public void GameObjectSilenceOff(GameObject parent)
    {
        if (_sounds.usedSoundList.Count == 0)
        {
            return;
        }

        foreach (Sound.SoundEffect sound in _sounds.usedSoundList)
        {
            if (sound.parentGameObject == parent)
            {
                SoundSilenceOff(sound);
            }
        }
    }

    /// <summary>
    /// Finished effects and already-silenced ones are skipped, so each silence takes exactly one
    /// off the uid count. A shorter fade-out already running is kept.
    /// </summary>
    private void SoundSilenceOn(Sound.SoundEffect sound, float fadingTime = soundsFadingTime)
    {
        if (!sound.paused && !sound.source.isPlaying)
        {
            return;
        }

        if (sound.silenceMode)
        {
            return;
        }

        if (!(sound.volumeState == SoundVolumeState.FADING_OUT && sound.volumeFadingTime < fadingTime))
        {
            sound.volumeFadingTime = fadingTime;
        }

        sound.silenceMode = true;
        ChangeSoundCounter(sound.uid, -1);
    }

    /// <summary>
    /// Rejoins the uid count. If that exceeds sameUidSoundLimit, the effect is stopped: two active
    /// "x" plus one being unsilenced makes 3, so it stops and leaves the count when UpdateSounds
    /// recycles it.
    /// </summary>
    private void SoundSilenceOff(Sound.SoundEffect sound, float fadingTime = soundsFadingTime)
    {
        if (!sound.paused && !sound.source.isPlaying)
        {
            return;
        }

        if (!sound.silenceMode)
        {
            return;
        }

        sound.volumeFadingTime = fadingTime;
        sound.silenceMode = false;
        ChangeSoundCounter(sound.uid, 1);
        if (GetSoundCounter(sound.uid) > sameUidSoundLimit)
        {
            sound.source.Stop();
        }
    }

    /// <summary>
    /// Silences only the first effect whose controller matches key.
    /// </summary>
    public void SoundSilenceOn(SoundExternalController key, float fadingTime = soundsFadingTime)
    {
        foreach (Sound.SoundEffect sound in _sounds.usedSoundList)
        {
            if (sound.externalController == key)
            {
                SoundSilenceOn(sound, fadingTime);
                return;
            }
        }
    }

    /// <summary>
    /// Unsilences only the first effect whose controller matches key.
    /// </summary>
    public void SoundSilenceOff(SoundExternalController key, float fadingTime = soundsFadingTime)
    {
        foreach (Sound.SoundEffect sound in _sounds.usedSoundList)
        {
            if (sound.externalController == key)
            {
                SoundSilenceOff(sound, fadingTime);
                return;
            }
        }
    }

    /// <summary>
    /// Reports true when there is no camera. Distances are measured in view sizes: orthographicSize
    /// 5 gives a height of 10, so an object 16 units above the camera (1.6 &gt; 1.5) is too far.
    /// Width is height times aspect.
    /// </summary>
    public bool IsTooFarToPlaySound(Transform objectTransform, float playingRange = soundsPlayInRange)
    {
        if (cameraMain == null)
        {
            return true;
        }

        float cameraSlotHeight = cameraMain.orthographicSize * 2;

        float yDistance = Mathf.Abs(objectTransform.position.y - cameraTransform.position.y);
        if ((yDistance / cameraSlotHeight) > playingRange)
        {
            return true;
        }

        float cameraSlotWidth = cameraSlotHeight * (cameraMain.aspect);

        float xDistance = Mathf.Abs(objectTransform.position.x - cameraTransform.position.x);

        if ((xDistance / cameraSlotWidth) > playingRange)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// A group counts as existing when the weighted pick yields a member; a single uid when its
    /// data path is non-empty. Whether the clip actually loads is not checked.
    /// </summary>
    public bool ClipExists(string uid)
    {
        List<RandomSoundData> randomSounds = Singleton.DataManager.GetRandomSoundData(uid);
        if (randomSounds != null)
        {
            string soundUid = GetRandomSound(randomSounds);
            if (soundUid == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        else if (string.IsNullOrEmpty(Singleton.DataManager.GetSoundData(uid)))
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Returns null when a group yields no member or a single uid has no path. The clip itself can
    /// still be null, because the as cast yields null for a failed load.
    /// </summary>
    private SelectedClip GetAudioClip(string uid)
    {
        SelectedClip selectedClip;
        List<RandomSoundData> randomSounds = Singleton.DataManager.GetRandomSoundData(uid);

        if (randomSounds != null)
        {
            string soundUid = GetRandomSound(randomSounds);
            if (soundUid == null)
            {
                DebugUtils.Log($"List of random sounds is empty or all frequencies are <=0");
                return null;
            }

            selectedClip = new SelectedClip(Resources.Load(Singleton.DataManager.GetSoundData(soundUid)) as AudioClip, soundUid);
        }
        else
        {
            string soundDataPath = Singleton.DataManager.GetSoundData(uid);
            if (soundDataPath == null)
            {
                DebugUtils.Log($"No sound or sound group with name: {uid}");
                return null;
            }

            selectedClip = new SelectedClip(Resources.Load(soundDataPath) as AudioClip, uid);
        }

        return selectedClip;
    }

    /// <summary>
    /// Pairs the loaded clip with the uid of the member actually chosen.
    /// </summary>
    private class SelectedClip
    {
        public AudioClip clip;
        public string uid;

        public SelectedClip(AudioClip clip, string uid)
        {
            this.clip = clip;
            this.uid = uid;
        }
    }

    /// <summary>
    /// Acts only on the first matching effect, and checks visibility again against the new parent.
    /// </summary>
    public void ChangeSoundParent(SoundExternalController key, GameObject newParent)
    {
        foreach (Sound.SoundEffect sound in _sounds.usedSoundList)
        {
            if (sound.externalController == key)
            {
                // Kept in step with the parent's ComponentAudio, as Play does: a parent without one
                // is dropped.
                if (sound.parentGameObject != null)
                {
                    sound.parentComponentAudio.ConnectedSounds--;
                }

                sound.parentComponentAudio = newParent == null ? null : newParent.GetComponent<ComponentAudio>();
                sound.parentGameObject = sound.parentComponentAudio == null ? null : newParent;
                if (sound.parentComponentAudio != null)
                {
                    sound.parentComponentAudio.ConnectedSounds++;
                }

                SilenceIfInvisible(sound);
                return;
            }
        }
    }

    /// <summary>
    /// Effects without a parent, or whose parent has no Renderer, are left audible.
    /// </summary>
    void SilenceIfInvisible(Sound.SoundEffect sound)
    {
        if (sound.parentGameObject != null)
        {
            Renderer renderer = sound.parentGameObject.GetComponent<Renderer>();
            if (renderer != null && !renderer.isVisible)
            {
                SoundSilenceOn(sound, 0);
            }
        }
    }

    /// <summary>
    /// Updates the controller's Volume as well, because UpdateSounds copies it into the target
    /// every frame. A silenced effect keeps its silence fade and takes the new target only when
    /// unsilenced.
    /// </summary>
    public void FadeSoundVolume(SoundExternalController key, float volume, float fadeTime)
    {
        foreach (Sound.SoundEffect sound in _sounds.usedSoundList)
        {
            if (sound.externalController == key)
            {
                sound.externalController.Volume = volume;
                sound.targetVolume = volume;
                if (!sound.silenceMode)
                {
                    sound.volumeFadingTime = fadeTime;
                }

                return;
            }
        }
    }

    private enum SoundVolumeState
    {
        STABLE,
        FADING_IN,
        FADING_OUT
    }

    /// <summary>
    /// Example: 0.5 falling to 0.4 gives FADING_OUT.
    /// </summary>
    private SoundVolumeState CalculateVolumeState(float previous, float newVol)
    {
        if (previous == newVol)
        {
            return SoundVolumeState.STABLE;
        }

        if (previous > newVol)
        {
            return SoundVolumeState.FADING_OUT;
        }

        if (previous < newVol)
        {
            return SoundVolumeState.FADING_IN;
        }

        return SoundVolumeState.STABLE;
    }

    /// <summary>
    /// An unseen uid starts at the change itself.
    /// </summary>
    private void ChangeSoundCounter(string uid, int countChange)
    {
        int counter;

        if (!_sounds.soundUidCounter.TryGetValue(uid, out counter))
        {
            _sounds.soundUidCounter[uid] = countChange;
        }
        else
        {
            _sounds.soundUidCounter[uid] = counter + countChange;
        }
    }

    private int GetSoundCounter(string uid)
    {
        int counter;

        if (!_sounds.soundUidCounter.TryGetValue(uid, out counter))
        {
            return 0;
        }
        else
        {
            return counter;
        }
    }

    /// <summary>
    /// The total cap counts every in-use holder, including silenced ones and those waiting to be
    /// recycled; the per-uid cap counts only active effects.
    /// </summary>
    private bool ShouldPlaySound(string uid)
    {
        if (_sounds.usedSoundList.Count >= anyUidSoundLimit)
        {
            return false;
        }

        if (GetSoundCounter(uid) >= sameUidSoundLimit)
        {
            return false;
        }

        return true;
    }
}
