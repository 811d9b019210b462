/*
 * Covers the battle interface: pause and the guide panel, the countdown under pause, the music
 * loop, the camera, the forced mobile touch layout and the swing and win effects. Touch commands
 * use screen pixel positions, so several checks depend on where the joystick, the buttons and the
 * volume slider sit on the screen. Moving one of those controls changes which touches reach it.
 * Pause is checked through the panel's active state together with Time.timeScale.
 */
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleUiTests : BattleTest
{
    [Fact]
    public void EscapeAndStartTogglePauseWhichSyncsTheVolumeAndOpensTheGuide()
    {
        EnterFight();
        // The volume event is raised before pausing so the pause panel's slider and the stored
        // MasterVolume can be checked against it.
        Assets.volumeEvent.RaisedEvent(0.5f);
        Run("tap escape");
        Assert.True(Obj("PausePanel").activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0.5f, Get<Slider>("BattleVolumeSlider").value, 3);
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("MasterVolume"), 3);
        Assert.Equal("pause", Get<AudioSource>("UIFXSource").clip.name);
        // A touch at x 860 sets the slider to 0.25, and one at x 1060 later sets it to 0.75.
        Run("touch down 0 860 540", "wait 0.05", "touch up 0 860 540");
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("MasterVolume"), 3);

        Run("click ViewGuideButton");
        Assert.True(Obj("GuidePanel").activeSelf);
        // The guide replaces the pause panel rather than stacking on it.
        Assert.False(Obj("PausePanel").activeSelf);
        Run("click TurnOffGuideButton");
        Assert.True(Obj("PausePanel").activeSelf);
        // Closing the guide returns to pause with time still stopped.
        Assert.Equal(0, Time.timeScale);

        // The gamepad start button toggles pause as escape does.
        Run("tap start");
        Assert.False(Obj("PausePanel").activeSelf);
        Assert.Equal(1, Time.timeScale);

        // The battle's music belongs to the battle: it ends with it.
        Run("tap escape", "click PauseBackToMenuButton", "wait 3");
        Assert.Equal(new[] { "Persistent", "Menu" }, StandIn.World.LoadedScenes);
        Assert.Null(Obj("BGMSource"));
    }

    [Fact]
    public void TheCountdownLeavesTimeStoppedWhilePaused()
    {
        // The fight is entered with the countdown so it can be paused partway through.
        EnterFight(countdown: false);
        // Escape at 1 s, then 4 s more, which is past the point where the countdown would have
        // shown the fight image.
        Run("wait 1", "tap escape", "wait 4");
        Assert.False(Get<Image>("Count_fight").enabled);
        Assert.Equal(0, Time.timeScale);
        // Pause keeps time stopped and input off even after the countdown's full length.
        Assert.False(Hero.inputControl.PlayerInput.Jump.enabled);
    }

    [Fact]
    public void BackgroundMusicFadesInAndRestartsASecondBeforeItsEnd()
    {
        EnterFight(countdown: false);
        // After 3.3 s the countdown is over and the music has started.
        Run("wait 3.3");
        HoldBoss(-60, 60);
        var bgm = Get<AudioSource>("BGMSource");
        Assert.True(bgm.isPlaying);
        Assert.Same(Get<PrepareToFight>("PrepareToFight").BGM, bgm.clip);
        Run("wait 1.2");
        // About 1.2 s later the fade-in has reached the full volume of 0.5.
        Assert.Equal(0.5f, bgm.volume);
        // The wait is the clip's remaining time minus 0.5, landing half a second before the end,
        // inside the last second where the volume fades down.
        Run($"wait {bgm.clip.length - bgm.time - 0.5f}");
        Assert.True(bgm.volume < 0.5f);
        Run("wait 1");
        Assert.True(bgm.isPlaying);
        // A second later the clip has restarted near its beginning instead of ending.
        Assert.True(bgm.time < 1);
        Run("wait 1");
        Assert.Equal(0.5f, bgm.volume);
    }

    [Fact]
    public void TheCameraFramesBothBodiesShakesAndTakesTheBounceBox()
    {
        EnterFight();
        HoldBoss(-60, 60);
        var cam = Get<CameraControl>("CameraControl");
        // With the hero at -60 and the boss at 60 the lens size is 58.5.
        Assert.Equal(58.5f, cam.virtualCamera.m_Lens.OrthographicSize);
        Run("wait 3");
        Assert.Equal(0, Get<CinemachineCameraOffset>("CameraControl").m_Offset.x, 0);
        // After 3 s the offset has settled at x 0 and y 9.5.
        Assert.Equal(9.5f, Get<CinemachineCameraOffset>("CameraControl").m_Offset.y, 1);
        var confiner = Get<CinemachineConfiner2D>("CameraControl");
        Assert.Same(Get<BoxCollider2D>("CameraBounce"), confiner.m_BoundingShape2D);
        // The confiner's shape is the CameraBounce box, and its cache has been invalidated twice.
        Assert.Equal(2, confiner.cacheInvalidations);

        HoldBoss(-60, -30);
        Boss.anim.Play("slash");
        Run("wait 0.5");
        // A slash shakes the camera with one impulse from the normal source.
        Assert.Equal(1, Get<CinemachineImpulseSource>("ImpulseSource").impulses);
        Boss.anim.Play("heavyAttack2");
        Run("wait 0.6");
        // A heavy attack uses the strong source instead.
        Assert.Equal(1, Get<CinemachineImpulseSource>("StrongImpulseSource").impulses);
    }

    [Fact]
    public void TheMobileLayoutIsForcedAndTouchesGoToTheBattleOrThePanels()
    {
        EnterFight();
        HoldBoss(-60, 60);
        // The mobile spawner, the joystick and battle touch are on, and the Windows skill and
        // spell objects are off.
        Assert.True(Obj("SpawnerMobile").activeSelf);
        Assert.False(Obj("SpawnerWin").activeSelf);
        Assert.False(Obj("SkillNumOnWindows").activeSelf);
        Assert.False(Obj("SpellBtnOnWindows").activeSelf);
        Assert.True(Obj("JoyStick").activeSelf);
        Assert.True(Get<TouchStatus>("TouchStatus").battleCanTouch);

        // Touch 0 holds the joystick for 0.5 s, and touch 9 comes and goes while it is held.
        Run("touch down 0 300 300", "wait 0.5", "touch down 9 900 600", "touch up 9 900 600", "wait 0.1");
        Assert.Equal(Hero.walkSpeed, Hero.currentSpeed);
        Assert.True(Hero.transform.position.x > -50);
        Run("touch up 0 300 300", "wait 0.1");
        Assert.Equal(0, Hero.rb.velocity.x);
        float x = Hero.transform.position.x;
        Run("touch down 1 900 600", "wait 0.3", "touch up 1 900 600");
        // A touch at 900,600 alone leaves the hero where it was.
        Assert.Equal(x, Hero.transform.position.x);

        // The touch at 1750,300 makes the hero jump.
        Run("touch down 2 1750 300", "touch up 2 1750 300", "wait 0.1");
        Assert.False(Hero.physicsCheck.isGround);
        // The balls are counted as the spawner's children whose names start with "Ball_".
        int Balls() => Obj("SpawnerMobile").transform.Cast<Transform>().Count(t => t.name.StartsWith("Ball_"));
        Run("wait 1");
        int before = Balls();
        Run("touch down 3 1700 100", "touch up 3 1700 100", "wait 0.05");
        // The touch at 1700,100 uses up one ball.
        Assert.Equal(before - 1, Balls());

        Run("touch down 4 960 750", "touch up 4 960 750", "wait 0.1");
        // During battle the touch at 960,750 does not open the pause panel.
        Assert.False(Obj("PausePanel").activeSelf);
        Run("touch down 5 1850 1000", "touch up 5 1850 1000", "wait 0.1");
        Assert.True(Obj("PausePanel").activeSelf);
        // The touch at 1850,1000 pauses and hands touch to the UI.
        Assert.True(Get<TouchStatus>("TouchStatus").UICanTouch);
        Run("touch down 6 1750 300", "touch up 6 1750 300", "wait 0.1");
        // While paused the jump touch does nothing, so vertical velocity stays 0.
        Assert.Equal(0, Hero.rb.velocity.y);
        Run("touch down 7 1060 540", "wait 0.05", "touch up 7 1060 540");
        Assert.Equal(0.75f, Get<Slider>("BattleVolumeSlider").value, 3);
        // Now that the UI takes touches, 960,750 closes the pause panel.
        Run("touch down 8 960 750", "touch up 8 960 750", "wait 0.1");
        Assert.False(Obj("PausePanel").activeSelf);
    }

    [Fact]
    public void SwingsLeaveATrailHeavySwingsChargeTheWeaponAndTheWinTextFadesIn()
    {
        // The ball prefab is changed before the fight so the spawned balls are the slash-only
        // kind.
        Assets.chosenBallPrefab.SetSlashOnlyBall();
        EnterFight();
        HoldBoss(-60, 60);
        Run("tap j", "wait 0.15");
        // The ghost pool's children are captured once so the same objects can be checked again
        // after the trail ends.
        var pool = Obj("Player_GhostPool").transform.Cast<Transform>().ToList();
        Assert.Contains(pool, g => g.gameObject.activeSelf);
        Run("wait 0.5");
        Assert.DoesNotContain(pool, g => g.gameObject.activeSelf);

        // The 5.5 s wait comes before the keys 2 and 1, which give the charged heavy swing.
        Run("wait 5.5", "tap 2", "wait 1", "tap 1", "wait 0.6");
        var weapon = Get<WeaponEffectController>("Player").weaponMat;
        Assert.True(weapon.IsKeywordEnabled("ENABLE_EFFECT"));
        // During the charge the effect keyword is on and the charge progress is 1.
        Assert.Equal(1, weapon.GetFloat("_ChargeProgress"));
        Run("wait 1.2");
        Assert.False(weapon.IsKeywordEnabled("ENABLE_EFFECT"));
        // By 1.2 s later the keyword is off and the progress is back to 0.
        Assert.Equal(0, weapon.GetFloat("_ChargeProgress"));

        BossData.OnDie.Invoke();
        Run("wait 0.5");
        // Half a second after the boss dies, the win text is partway through fading in, and by 4 s
        // it is opaque.
        Assert.InRange(Get<Image>("WinInformation").color.a, 0.1f, 0.3f);
        Run("wait 3.5");
        Assert.Equal(1, Get<Image>("WinInformation").color.a);
    }
}
