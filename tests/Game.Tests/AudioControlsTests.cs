/*
 * Drives the game's audio and small visual controls through the test engine loop and checks what
 * each one leaves behind. One test loads a voice clip, plays it through a channel built from a
 * prefab, scales its volume, pauses and resumes it, then releases and unloads it. Another checks
 * which music track the save selects for a zodiac ball and for a stage. The rest cover the tap
 * circle's on-beat and off-beat feedback, the results progress bar's stars, the loading circle's
 * rotation and a particle effect that removes itself.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AudioControlsTests : TestScene
{
    [Fact]
    public void AVoiceChannelPlaysItsLoadedClipAtTheSavedVolumesAndIsReleased()
    {
        Game.Start();
        // Both saved volumes at 0.5 give the channel 0.5 × 0.5 = 0.25 on play.
        SaveManager.Instance.MasterVolume = 0.5f;
        SaveManager.Instance.SoundVolume = 0.5f;
        AudioSource prefab = EngineLoop.MakePrefab(new GameObject("VoicePrefab")).AddComponent<AudioSource>();
        GameObject host = new GameObject("Voices");
        VoiceType type = default(VoiceType);
        // The clip must be loaded before a channel for this voice type is built, so the check
        // below first shows the slot starts empty.
        NativeVoiceSource.Initialize(1);
        Assert.False(NativeVoiceSource.IsLoaded(type.ToString()));
        NativeVoiceSource.Load(type.ToString(), "Voices");
        Assert.True(NativeVoiceSource.IsLoaded(type.ToString()));

        NativeVoiceSource voice = new NativeVoiceSource(prefab, Game.Find<MainMenuGui>(), host.transform, type);
        AudioSource source = host.GetComponentInChildren<AudioSource>();
        // The channel creates a child AudioSource under the host, named after the voice type.
        Assert.Equal(type.ToString(), source.name);
        voice.Play();
        Assert.True(source.isPlaying);
        Assert.Equal(0.25f, source.volume);
        voice.SetVolume(0.5f);
        // The channel volume multiplies the saved volumes: 0.5 × 0.25 = 0.125.
        Assert.Equal(0.125f, source.volume);
        voice.Pause();
        Assert.False(source.isPlaying);
        voice.Resume();
        Assert.True(source.isPlaying);
        voice.Release();
        // Unity destroys objects at the end of the frame, so one step is needed before the
        // released source compares equal to null.
        EngineLoop.Step();
        Assert.True(source == null);

        NativeVoiceSource.Unload(type);
        Assert.False(NativeVoiceSource.IsLoaded(type.ToString()));
    }

    [Fact]
    public void TheMusicFollowsAZodiacBallThenTheDailyChallengeElseTheDefaultTrack()
    {
        Game.Start();
        SaveManager.Instance.SetUsedCharacter(CharacterId.Tiger);
        // The tiger, a zodiac ball, selects its own track before any stage is played.
        Assert.Equal(MusicType.Ingame051, SaveManager.Instance.GetSelectedMusic());
        SaveManager.Instance.SetUsedCharacter(CharacterId.Blob);
        Game.PlayFirstStage();
        Assert.Equal(MusicType.Ingame031, SaveManager.Instance.GetSelectedMusic());
        // With the blob in a stage, the daily-challenge branch is not taken and the default track
        // is kept, so no music selection begins.
        Assert.False(GameController.Instance.BeginMusicSelect());
    }

    [Fact]
    public void ATapWhilePlayingShowsTheTapCircleGreenOnTheBeatAndRedOffIt()
    {
        IngameGui hud = Game.PlayFirstStage();
        hud.OneShield();
        hud.ButtonPlayGame();
        Assert.False(hud.tapCircle.gameObject.activeSelf);

        // Stopping two frames short of the beat lets the two steps below land the tap on it.
        EngineLoop.Run(BallController.Beat - 2 * EngineLoop.FrameTime);
        Input.mouseDown.Add(0);
        EngineLoop.Step();
        EngineLoop.Step();
        Assert.True(hud.tapCircle.gameObject.activeSelf);
        Assert.Equal(Color.green.g, hud.tapCircle.sprite.color.g);
        Assert.Equal(Vector3.one, hud.tapCircle.transform.localScale);

        // Moving 0.2 s on puts the next tap off the beat, so the circle turns red and grows to
        // 1.5.
        EngineLoop.Run(0.2f);
        Input.mouseDown.Add(0);
        EngineLoop.Step(2);
        Assert.Equal(Color.red.r, hud.tapCircle.sprite.color.r);
        Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), hud.tapCircle.transform.localScale);
        EngineLoop.Run(0.4f);
        // About 0.4 s later the circle has faded to full transparency.
        Assert.Equal(0f, hud.tapCircle.sprite.color.a);
    }

    [Fact]
    public void TheResultsProgressBarLightsEachStarOnceItsPointsAreReached()
    {
        Game.PlayFirstStage();
        ProgressBar bar = Game.Find<ResultsGui>().progressBar;
        int lit = 0;
        // Counts how often a star lights; calling with the same points twice must not raise it
        // again.
        bar.onLightUpStarsEvent = i => lit++;
        for (int star = 0; star < 3; star++)
        {
            // Stars sit at 10, 20 and 30 points out of 30, so 20 points lights the first two.
            bar.SetStarValue(star, (star + 1) * 10, 30);
        }
        bar.SetTotalPointsProgresss(20, 30);
        bar.SetTotalPointsProgresss(20, 30);
        Assert.Equal("20/30", bar.progressText.text);
        Assert.Equal(new[] { true, true, false }, bar.starFullImages.Select(i => i.gameObject.activeSelf));
        Assert.Equal(2, lit);
        // Passing false as the third argument hides every full-star image, even at 30 of 30.
        bar.SetTotalPointsProgresss(30, 30, false);
        Assert.All(bar.starFullImages, i => Assert.False(i.gameObject.activeSelf));
    }

    [Fact]
    public void TheLoadingCircleStepsAndAnEffectDestroysItselfOnceItsParticlesEnd()
    {
        Game.Start();
        LoadingCircle circle = new GameObject("Circle").AddComponent<LoadingCircle>();
        EngineLoop.Run(0.45f);
        Assert.Equal(-60f, circle.transform.localEulerAngles.z, 3);

        CFX_AutoDestructShuriken effect = new GameObject("Effect").AddComponent<CFX_AutoDestructShuriken>();
        EngineLoop.Run(1f);
        // The effect survives while its particle system is still playing.
        Assert.True(effect != null);
        effect.GetComponent<ParticleSystem>().Stop();
        EngineLoop.Run(0.6f);
        // Once the particles are stopped and have ended, the effect destroys its own object within
        // 0.6 s.
        Assert.True(effect == null);
    }
}
