/*
 * Unit tests for the game's audio code, each one building the objects it needs as fresh
 * GameObjects, stepping frames through EngineLoop, then checking AudioSource state such as clip,
 * volume and isPlaying. The constructor resets the loop, restores the listener volume and creates
 * a pool manager and a User for every test, so pooled sounds and saved switches have objects to
 * land on. Shared helpers make one-second clips, wrap each in a one-entry random set, and find the
 * pool source that is playing a given clip. Regions cover pooled effects, named sound banks, music
 * and ambient fades, and the sound settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxmeZa;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class SoundTests
{
    /// <summary>
    /// Playing searches only this object's child sources, so a pooled sound is found only when it
    /// plays on a source under this pool.
    /// </summary>
    readonly AudioPoolManager m_Pool;
    /// <summary>
    /// Settings tests read the saved Music and Sound switches back from this User with GetSetting.
    /// </summary>
    readonly User m_User;

    public SoundTests()
    {
        EngineLoop.Reset();
        // Set back to full so that the zero asserted in
        // AudioController_Start_AppliesTheSavedSwitches can only come from the saved Sound switch.
        AudioListener.volume = 1f;
        m_Pool = new GameObject("AudioPoolManager").AddComponent<AudioPoolManager>();
        m_User = new GameObject("User").AddComponent<User>();
    }

    static AudioPoolClip Clip(string lName, float lVolume = 1f, bool lLoop = true)
    {
        // With 1000 samples on one channel at 1000 Hz, the clip lasts one second; unless given,
        // volume is 1 and the clip loops.
        return new AudioPoolClip { m_Clip = AudioClip.Create(lName, 1000, 1, 1000, false), m_Volume = lVolume, m_Loop = lLoop };
    }

    static AudioPoolRandomClip Random(AudioPoolClip lClip)
    {
        // A set holding a single clip, so whatever pick is made the known clip plays and tests can
        // match sources by its m_Clip.
        return new AudioPoolRandomClip { m_Clips = new[] { lClip } };
    }

    // The pooled source now playing the clip, or null.
    AudioSource Playing(AudioPoolClip lClip)
    {
        // FirstOrDefault gives null when no child source plays the clip, which is what the Null
        // assertions rely on.
        return m_Pool.GetComponentsInChildren<AudioSource>().FirstOrDefault(s => s.isPlaying && s.clip == lClip.m_Clip);
    }

    #region Pooled effects
    [Fact]
    public void UIFFPlaySound_DisabledButtonOrUnknownName_PlaysNothing()
    {
        AudioPoolClip lClick = Clip("Click");
        new GameObject("UISoundManager").AddComponent<UISoundManager>().CreateStyle(lClick.m_Clip);
        UIFFPlaySound lSound = new GameObject("PlayButton").AddComponent<UIFFPlaySound>();
        lSound.m_SoundName = "Click";
        // The button on the same object is disabled, so the tap below must not reach the sound.
        lSound.gameObject.AddComponent<UIButton>().isEnabled = false;

        UICamera.Tap(lSound.gameObject);
        Assert.Null(Playing(lClick));

        // Play is then called directly, with a name that no style was created for.
        lSound.m_SoundName = "Missing";
        lSound.Play();
        Assert.Null(Playing(lClick));
    }

    [Fact]
    public void PlayPoolSFX_PlaysOnItsOwnSourceWhileEnabled()
    {
        GameObject lObstacle = new GameObject("Obstacle");
        // Kept inactive while its fields are filled, so the component's enable only happens once
        // the clip set and source are in place.
        lObstacle.SetActive(false);
        AudioPoolClip lHum = Clip("hum", 0.8f);
        PlayPoolSFX lSfx = lObstacle.AddComponent<PlayPoolSFX>();
        lSfx.m_Audio = Random(lHum);
        lSfx.m_AudioSource = lObstacle.AddComponent<AudioSource>();

        lObstacle.SetActive(true);
        Assert.True(lSfx.m_AudioSource.isPlaying);
        // The test never sets maxDistance, so the 50 comes from PlayPoolSFX itself; the 0.8 volume
        // comes from the clip's m_Volume.
        Assert.Equal(50f, lSfx.m_AudioSource.maxDistance);
        Assert.Equal(0.8f, lSfx.m_AudioSource.volume);

        // Deactivating the object is enough to stop its source.
        lObstacle.SetActive(false);
        Assert.False(lSfx.m_AudioSource.isPlaying);
    }
    #endregion

    #region Sound banks
    // A bank manager as a scene holds it: its collections are set before it wakes.
    static FFSoundManager Banks(params FFSoundCollection[] lBanks)
    {
        GameObject lObject = new GameObject("FFSoundManager");
        // Inactive while m_Collections is filled by field name, so the manager wakes with its
        // banks already present.
        lObject.SetActive(false);
        FFSoundManager lManager = lObject.AddComponent<FFSoundManager>().Set("m_Collections", lBanks.ToList());
        lObject.SetActive(true);
        return lManager;
    }

    static FFSoundCollection Bank(string lName, string lSound, AudioPoolClip lClip)
    {
        FFSoundCollection lBank = ScriptableObject.CreateInstance<FFSoundCollection>();
        lBank.name = lName;
        // One sound per bank, so Count stays 1 until a name is reused.
        return lBank.Set("m_Sounds", new List<FFSound> { new FFSound(lSound, Random(lClip)) });
    }

    [Fact]
    public void FFSoundMarker_Play_PlaysTheSoundOfItsCollection()
    {
        AudioPoolClip lCoin = Clip("coin");
        Banks(Bank("Pickups", "Coin", lCoin));

        // A marker names a collection and a sound; the source it returns must be the very pool
        // source found playing the coin.
        AudioSource lSource = new FFSoundMarker("Pickups", "Coin").Play();

        Assert.NotNull(lSource);
        Assert.Same(lSource, Playing(lCoin));
    }

    [Fact]
    public void FFSoundManager_SoundsOffMissingNamesAndReplacedSounds()
    {
        AudioPoolClip lCoin = Clip("coin");
        FFSoundCollection lBank = Bank("Pickups", "Coin", lCoin);
        FFSoundManager lManager = Banks(lBank);

        // SoundsOn only silences markers; a direct Play still plays.
        lManager.SoundsOn = false;
        Assert.Null(new FFSoundMarker("Pickups", "Coin").Play());
        Assert.NotNull(lManager.Play("Pickups", "Coin"));
        lManager.SoundsOn = true;

        // A missing collection or sound hands back the caller's source, having played nothing.
        AudioSource lOwn = new GameObject("Own").AddComponent<AudioSource>();
        Assert.Same(lOwn, new FFSoundMarker("Pickups", "Gem").Play(lOwn));
        Assert.Same(lOwn, lManager.Play("Music", "Coin", lOwn));
        Assert.False(lOwn.isPlaying);

        // Adding under a taken name replaces the sound, in the lookup as in the list.
        AudioPoolClip lBigCoin = Clip("big coin");
        lBank.AddClip("Coin", Random(lBigCoin));
        Assert.Equal(1, lBank.Count);
        Assert.Same(lBigCoin, lManager.GetSound("Pickups", "Coin").Audio.m_Clips[0]);
    }
    #endregion

    #region Music and ambient
    MusicBehaviour Music(AudioPoolClip[] lMusic, AudioPoolClip[] lAmbient)
    {
        GameObject lObject = new GameObject("Music");
        // Inactive until the AudioSource and both clip arrays exist; the tests expect Music.Menu
        // to pick the first entry and Theme0 the second.
        lObject.SetActive(false);
        lObject.AddComponent<AudioSource>();
        MusicBehaviour lMusicBehaviour = lObject.AddComponent<MusicBehaviour>();
        lMusicBehaviour.m_Music = lMusic;
        lMusicBehaviour.m_Ambient = lAmbient;
        lObject.SetActive(true);
        return lMusicBehaviour;
    }

    [Fact]
    public void MusicBehaviour_QueuedTrack_FadesOutTheOldOneThenFadesInTheNew()
    {
        AudioPoolClip lMenu = Clip("menu", 0.5f);
        AudioPoolClip lTheme = Clip("theme", 0.5f);
        MusicBehaviour lMusic = Music(new[] { lMenu, lTheme }, new AudioPoolClip[0]);
        AudioSource lSource = lMusic.GetComponent<AudioSource>();

        lMusic.playing = MusicBehaviour.Music.Menu;
        // After one frame the menu clip is on the source at volume 0; 30 more frames bring it up
        // to its 0.5 clip volume.
        EngineLoop.Step();
        Assert.Same(lMenu.m_Clip, lSource.clip);
        Assert.Equal(0f, lSource.volume);
        EngineLoop.Step(30);
        Assert.Equal(0.5f, lSource.volume, 3);

        lMusic.playing = MusicBehaviour.Music.Theme0;
        // 15 frames into the fade-out the old clip sits at 0.25, half of 0.5; only after 32 frames
        // in all has the new clip taken the source.
        EngineLoop.Step(15);
        Assert.Same(lMenu.m_Clip, lSource.clip);
        Assert.Equal(0.25f, lSource.volume, 2);
        EngineLoop.Step(17);
        Assert.Same(lTheme.m_Clip, lSource.clip);
        Assert.Equal(MusicBehaviour.Music.Theme0, lMusic.playing);
        Assert.True(lSource.isPlaying);
    }

    [Fact]
    public void MusicBehaviour_PauseFadesOut_AndMusicOffPlaysTheAmbient()
    {
        AudioPoolClip lMenu = Clip("menu", 0.5f);
        AudioPoolClip lWind = Clip("wind", 0.4f);
        MusicBehaviour lMusic = Music(new[] { lMenu }, new[] { lWind });
        AudioSource lSource = lMusic.GetComponent<AudioSource>();
        lMusic.playing = MusicBehaviour.Music.Menu;
        lMusic.PlayingAmbient = MusicBehaviour.eAmbient.Menu;
        EngineLoop.Step(40);

        // Pausing fades out and then stops within 31 frames; unpausing restarts playback at once
        // and fades back up to 0.5 over another 31.
        lMusic.PauseMusic(true);
        EngineLoop.Step(31);
        Assert.False(lSource.isPlaying);
        lMusic.PauseMusic(false);
        Assert.True(lSource.isPlaying);
        EngineLoop.Step(31);
        Assert.Equal(0.5f, lSource.volume, 3);

        // Music off: the queued ambient takes over at its own volume; sound off then silences it.
        lMusic.OnOff = false;
        EngineLoop.Step(40);
        Assert.Same(lWind.m_Clip, lSource.clip);
        Assert.Equal(0.4f, lSource.volume, 3);
        // Sound off drops the volume to 0 at once, without a frame step.
        lMusic.SoundOnOff = false;
        Assert.Equal(0f, lSource.volume);
    }

    [Fact]
    public void InitialAmbientPlayer_StartsTheAmbient_AndANewAmbientCrossFades()
    {
        AudioClip lCave = AudioClip.Create("cave", 1000, 1, 1000, false);
        // The player is handed the asset holding the clip, not the clip itself.
        AudioClipScriptableObject lAmbient = ScriptableObject.CreateInstance<AudioClipScriptableObject>().Set("m_AudioClip", lCave);
        new GameObject("InitialAmbientPlayer").AddComponent<InitialAmbientPlayer>().Set("m_AmbientSound", lAmbient);

        // One frame lets the player start the ambient, after which the controller singleton
        // reports the cave clip as current.
        EngineLoop.Step();
        AudioControllerNew lController = AudioControllerNew.Instance;
        Assert.Same(lCave, lController.CurrentAudioClip);
        AudioSource lCaveSource = UnityEngine.Object.FindObjectsOfType<AudioSource>().Single(s => s.clip == lCave);
        // The ambient source must route through the mixer group loaded from Resources under
        // Audio/Ambient.
        Assert.Equal(Resources.Load<AudioMixerGroup>("Audio/Ambient"), lCaveSource.outputAudioMixerGroup);
        EngineLoop.Step(30);
        Assert.True(lCaveSource.isPlaying);
        // 92 frames after start the cave source has reached full volume.
        EngineLoop.Step(62);
        Assert.Equal(1f, lCaveSource.volume);

        AudioClip lNight = AudioClip.Create("night", 1000, 1, 1000, false);
        lController.PlayAmbient(lNight);
        Assert.Same(lNight, lController.CurrentAudioClip);
        // The old ambient holds through the new one's half-second delay, then both fade over a second.
        EngineLoop.Step(25);
        Assert.Equal(1f, lCaveSource.volume);
        EngineLoop.Step(35);
        // 60 frames after the switch the old source is about halfway down, checked to one decimal
        // place.
        Assert.Equal(0.5f, lCaveSource.volume, 1);
        EngineLoop.Step(32);
        // Once faded out, the old source is stopped and its clip cleared, while the night clip's
        // source plays at full volume.
        Assert.False(lCaveSource.isPlaying);
        Assert.Null(lCaveSource.clip);
        Assert.Equal(1f, UnityEngine.Object.FindObjectsOfType<AudioSource>().Single(s => s.clip == lNight).volume);
    }

    [Fact]
    public void AudioControllerNew_PlayAmbientNowCutsEverything_StopAmbientSilences()
    {
        AudioControllerNew lController = AudioControllerNew.Instance;
        AudioClip lCave = AudioClip.Create("cave", 1000, 1, 1000, false);
        AudioClip lNight = AudioClip.Create("night", 1000, 1, 1000, false);
        lController.PlayAmbient(lCave);
        EngineLoop.Step(40);
        // The second call starts a cross-fade across two sources, which PlayAmbientNow must cut
        // down to one source at full volume with no fade.
        lController.PlayAmbient(lNight);

        lController.PlayAmbientNow(lCave);
        AudioSource[] lPlaying = UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying).ToArray();
        Assert.Single(lPlaying);
        Assert.Equal(1f, lPlaying[0].volume);

        // StopAmbient clears the current clip and leaves no source anywhere playing.
        lController.StopAmbient();
        Assert.Null(lController.CurrentAudioClip);
        Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying);
    }

    [Fact]
    public void AudioPlayerAnimationState_LoopingState_PlaysOnEnterAndStopsOnExit()
    {
        // The state type is looked up by name, and its m_Flags enum type is read by reflection to
        // build the flag value.
        Type lType = typeof(AudioControllerNew).Assembly.GetType("ZenveVio.Audio.AudioPlayerAnimationState");
        StateMachineBehaviour lState = (StateMachineBehaviour)ScriptableObject.CreateInstance(lType);
        ZenveVio.Audio.AudioClipBase lClip = ScriptableObject.CreateInstance<ZenveVio.Audio.AudioClipBase>();
        lClip.clip.audioClip = AudioClip.Create("engine", 1000, 1, 1000, false);
        lClip.clip.volume = 0.8f;
        // Volume 0.5 times the clip's 0.8 gives the 0.4 asserted after entry.
        lState.Set("m_Flags", Enum.ToObject(lType.GetField("m_Flags", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).FieldType, 1 | 4)).Set("m_AudioClip", lClip).Set("m_Volume", 0.5f);
        Animator lAnimator = new GameObject("Ship").AddComponent<Animator>();
        AudioSource lSource = lAnimator.gameObject.AddComponent<AudioSource>();

        // The state plays on the AudioSource found on the animator's own object.
        lState.OnStateEnter(lAnimator, default(AnimatorStateInfo), 0);
        Assert.True(lSource.isPlaying);
        Assert.True(lSource.loop);
        Assert.Equal(0.4f, lSource.volume, 3);

        lState.OnStateExit(lAnimator, default(AnimatorStateInfo), 0);
        Assert.False(lSource.isPlaying);
    }
    #endregion

    #region Sound settings
    // The objects the settings reach: the music player, the settings screen, the game state.
    AudioController Settings()
    {
        // Builds the music player, the helper object and a disabled GameController, which runs no
        // updates, then creates the AudioController last.
        Music(new[] { Clip("menu", 0.5f) }, new[] { Clip("wind", 0.4f) });
        new GameObject("WelsaNoSDKHelper").AddComponent<WelsaNoSDKHelper>();
        new GameObject("GameController").AddComponent<GameController>().enabled = false;
        return new GameObject("AudioController").AddComponent<AudioController>();
    }

    [Fact]
    public void SettingsScreen_MusicSwitch_IsSavedAndTurnsTheMusicOff()
    {
        Settings();
        SettingsScreen lScreen = new GameObject("SettingsScreen").AddComponent<SettingsScreen>();
        EngineLoop.Step();
        Assert.True(MusicBehaviour.Instance.OnOff);

        // Each call toggles the Music switch: the first saves false and turns music off, the
        // second saves true again.
        lScreen.SettingsMusicCallback(null);

        bool lSaved;
        Assert.True(m_User.GetSetting("Music", out lSaved) && !lSaved);
        Assert.False(MusicBehaviour.Instance.OnOff);

        lScreen.SettingsMusicCallback(null);
        Assert.True(m_User.GetSetting("Music", out lSaved) && lSaved);
    }

    [Fact]
    public void AudioController_Start_AppliesTheSavedSwitches()
    {
        // Switches are saved before the controller exists, so its Start reads them on the first
        // frame.
        m_User.SetSetting("Sound", false);
        m_User.SetSetting("Music", false);
        AudioController lController = Settings();

        EngineLoop.Step();

        Assert.False(lController.sfxEnabled);
        Assert.False(lController.musicEnabled);
        Assert.Equal(0f, AudioListener.volume);
        Assert.False(MusicBehaviour.Instance.OnOff);
    }

    [Fact]
    public void AudioListenerItems_TheMostImportantActiveOneListens()
    {
        Settings();
        // Three cameras with importance 0, 2 and 1; the one at index 1, with importance 2, is
        // expected to listen.
        AudioListenerItem[] lItems = new int[] { 0, 2, 1 }.Select(i => new GameObject("Camera" + i).AddComponent<AudioListenerItem>().Set("m_ImportanceValue", i)).ToArray();
        EngineLoop.Step(2);
        Assert.Equal(new[] { false, true, false }, lItems.Select(i => i.AudioListenerActiveAndEnabled));

        // With it inactive, listening passes to importance 1 at index 2, never to the importance 0
        // one.
        lItems[1].gameObject.SetActive(false);
        EngineLoop.Step();
        Assert.True(lItems[2].AudioListenerActiveAndEnabled);
        Assert.False(lItems[0].AudioListenerActiveAndEnabled);

        // Reactivated, the highest-importance item takes listening back.
        lItems[1].gameObject.SetActive(true);
        EngineLoop.Step();
        Assert.Equal(new[] { false, true, false }, lItems.Select(i => i.AudioListenerActiveAndEnabled));
    }
    #endregion
}
