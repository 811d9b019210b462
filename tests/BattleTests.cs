/*
 * Drives one boss fight through scripted input and checks what the player, the boss and the battle
 * UI show at each step. Every test starts with EnterFight, usually followed by HoldBoss, whose
 * first number is the hero's starting x as the position checks after it assume. It then alternates
 * Run commands such as press, tap and wait with assertions on the state they leave. The waits are
 * timed to land inside or just after a clip or delay, so changing a clip's length can make an
 * assertion read a state that has not begun or has already ended.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Xunit;

public class BattleTests : BattleTest
{
    [Fact]
    public void CountdownFreezesTimeThenBeginsTheFight()
    {
        // With countdown: false the test waits through the countdown itself, and the waits below
        // step through its stages.
        EnterFight(countdown: false);
        Assert.Equal(new[] { "Persistent", "DaSheng" }, World.LoadedScenes);
        Assert.Equal("prepareClip", Get<AudioSource>("UIFXSource").clip.name);
        // At 0.3 s the countdown is under way: time is stopped and jump input is off.
        Run("wait 0.3");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Get<Image>("Count_three").enabled);
        Assert.False(Hero.inputControl.PlayerInput.Jump.enabled);
        // About 3.3 s in, the fight image shows and the battle music has started.
        Run("wait 3");
        Assert.True(Get<Image>("Count_fight").enabled);
        Assert.True(Get<AudioSource>("BGMSource").isPlaying);
        // One more second hides the fight image, restores the time scale to 1 and gives input
        // back.
        Run("wait 1");
        Assert.False(Get<Image>("Count_fight").enabled);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Hero.inputControl.PlayerInput.Jump.enabled);
        Run("wait 1");
        // The speed text is a running timer in minutes, seconds and milliseconds, so one second
        // into the fight it starts with "00:01:".
        Assert.StartsWith("00:01:", Get<TMPro.TMP_Text>("SpeedText1").text);
    }

    [Fact]
    public void MovingWalksRunsAndMovesAtItsSpeedFacingTheBossUnlessRunning()
    {
        EnterFight();
        // The boss stands far to the right, so pressing d walks toward it.
        HoldBoss(-60, 60);
        Run("press d", "wait 0.5");
        Assert.Equal(Hero.moveFrontSpeed, Hero.currentSpeed);
        Assert.True(Hero.GetComponent<Animator>().GetFloat("FvelocityX") > 40);
        Run("release d", "press a", "wait 0.5");
        // Walking away uses the back speed while faceDir stays 1, still facing the boss, and the
        // velocity turns negative.
        Assert.Equal(Hero.moveBackSpeed, Hero.currentSpeed);
        Assert.Equal(1, Hero.faceDir);
        Assert.True(Hero.rb.velocity.x < -30);
        // Running is the exception: it turns the hero toward the way it moves, so faceDir becomes
        // -1.
        Run("press leftShift", "wait 0.5");
        Assert.Equal(Hero.runSpeed, Hero.currentSpeed);
        Assert.Equal(-1, Hero.faceDir);
        // Walking with ctrl faces the boss again.
        Run("release leftShift", "press leftCtrl", "wait 0.5");
        Assert.Equal(Hero.walkSpeed, Hero.currentSpeed);
        Assert.Equal(1, Hero.faceDir);
        Run("release leftCtrl", "release a", "wait 0.3");
        Assert.Equal(0, Hero.rb.velocity.x);
    }

    [Fact]
    public void JumpRisesAndFallsAndAnAirAttackDownKicksIntoTheBoss()
    {
        EnterFight();
        // The boss is 15 units ahead, close enough for the down kick to land.
        HoldBoss(-60, -45);
        Run("tap space", "wait 0.15");
        Assert.True(Hero.transform.position.y > 8);
        Assert.False(Hero.physicsCheck.isGround);
        // Attacking in the air gives downKick_1 instead of the ground combo.
        Run("tap j");
        Assert.Equal("downKick_1", HeroState);
        Assert.True(Hero.onAir);
        Run("wait 0.3");
        Assert.Equal("downKick_2", HeroState);
        Assert.True(BossData.currentHealth < BossData.maxHealth);
        Run("wait 1");
        Assert.True(Hero.physicsCheck.isGround);
        // After landing, y is back to 0 within one decimal place.
        Assert.Equal(0, Hero.transform.position.y, 1);

        // A kick that misses ends the attack as a hit one does.
        HoldBoss(-60, 60);
        Run("tap space", "wait 0.15", "tap j", "wait 1");
        Assert.False(Hero.isAttack);
        Run("press d", "wait 0.3", "release d");
        Assert.True(Hero.transform.position.x > -55);
    }

    [Fact]
    public void LightAttacksChainFiveSwingsAndEachHitLowersTheBossBar()
    {
        EnterFight();
        // The boss is 25 units ahead, inside the reach of every swing.
        HoldBoss(-60, -35);
        var states = new System.Collections.Generic.List<string>();
        // Each tap's state is read at once, and the 0.25 s wait keeps the next tap inside the
        // combo window.
        for (int i = 0; i < 5; i++) { Run("tap j"); states.Add(HeroState); Run("wait 0.25"); }
        Assert.Equal(new[] { "normalAttack1", "normalAttack2", "normalAttack3", "normalAttack4", "normalAttack5" }, states);
        // Five swings take 50 health, and a fill of 0.95 means 950 of 1000.
        Assert.Equal(950, BossData.currentHealth);
        Assert.Equal(0.95f, Get<Image>("EnemyHealth").fillAmount, 3);
        // The delayed bar trails the real one and is still catching up.
        Assert.True(Get<Image>("EnemyHealthDelay").fillAmount < 1);
        Run("wait 1");
        // A second without attacking resets the combo counter to 1.
        Assert.Equal(1, Hero.normalAttackCombo);
        Assert.InRange(Get<Image>("EnemyHealthDelay").fillAmount, 0.93f, 0.95f);
    }

    [Fact]
    public void ASwingOutOfReachHitsNothing()
    {
        EnterFight();
        // The boss is 80 units away, out of reach of one swing.
        HoldBoss(-60, 20);
        Run("tap j", "wait 0.5");
        Assert.Equal(BossData.maxHealth, BossData.currentHealth);
    }

    [Fact]
    public void BossHitsHurtThePlayerLightlyOrHeavilyAndBreakTheGuard()
    {
        EnterFight();
        HoldBoss(-60, -30);
        // Playing the clip directly forces the attack without waiting for the AI.
        Boss.anim.Play("slash");
        Run("wait 0.45");
        // The health fill of 0.97 means 485 of 500, so a slash costs 15.
        Assert.Equal(485, HeroData.currentHealth);
        Assert.Equal(45, HeroData.currentGuard);
        Assert.Equal("hurt", HeroState);
        // The hit pushes the hero back past its starting x.
        Assert.True(Hero.transform.position.x < -60);
        Assert.Equal(0.97f, Get<Image>("PlayerHealth").fillAmount, 3);
        Run("wait 1");
        Assert.False(Hero.isHurt);

        HoldBoss(-60, -30);
        Boss.anim.Play("heavyAttack2");
        Run("wait 0.6");
        // The heavy attack costs 80 (485 to 405), empties the guard and makes the player
        // invulnerable.
        Assert.Equal(405, HeroData.currentHealth);
        Assert.Equal("heavyHurt", HeroState);
        Assert.True(Hero.isHeavyHurt);
        Assert.Equal(0, HeroData.currentGuard);
        Assert.True(HeroData.invulnerable);
        Run("wait 0.4");
        // Within 0.4 s the guard refills to its full value.
        Assert.Equal(HeroData.guard, HeroData.currentGuard);
        Run("wait 1");
        Assert.False(Hero.isHeavyHurt);

        // A hit during a light attack ends the attack, and the player moves again.
        HoldBoss(-60, -18);
        Boss.anim.Play("slash");
        Run("wait 0.2", "tap j", "wait 0.3");
        Assert.Equal("hurt", HeroState);
        Run("press a", "wait 1", "release a");
        Assert.False(Hero.isAttack);
        Assert.True(Hero.transform.position.x < -80);
    }

    [Fact]
    public void LowHealthDarkensTheScreenAndFallingOutsideKills()
    {
        EnterFight();
        HoldBoss(-60, 60);
        // Health is lowered first, then the boss is brought to 30 units away for the slash.
        HeroData.currentHealth = 100;
        HoldBoss(-60, -30);
        Boss.anim.Play("slash");
        Run("wait 0.5");
        // The slash leaves 85 of 100, low enough for the vignette to reach 0.3.
        Assert.Equal(85, HeroData.currentHealth);
        Assert.Equal(0.3f, Object.FindObjectOfType<UnityEngine.Rendering.Volume>().profile.components.OfType<Vignette>().Single().intensity.value);

        // A y of -290 is below the arena, and within 0.1 s health drops to 0.
        Hero.transform.position = new Vector3(0, -290);
        Run("wait 0.1");
        Assert.Equal(0, HeroData.currentHealth);
        Assert.True(Hero.isDead);
    }

    [Fact]
    public void PlayerDeathEndsTheFightOnceWithTheLoseSequence()
    {
        EnterFight();
        HoldBoss(-60, -30);
        // Ten health is below the 15 a slash costs, so one hit kills.
        HeroData.currentHealth = 10;
        Boss.anim.Play("slash");
        Run("wait 0.5");
        Assert.Equal("death", HeroState);
        Assert.True(Hero.isDead);
        // The player's death also marks the boss dead, so neither side keeps fighting.
        Assert.True(Boss.isDead);
        Assert.False(Hero.inputControl.PlayerInput.Jump.enabled);
        // A loss stores no best time.
        Assert.False(PlayerPrefs.HasKey("大圣残躯-行者"));

        // A second OnDie call must not restart the lose sequence, so the state stays death.
        HeroData.OnDie.Invoke();
        Run("wait 0.2");
        Assert.Equal("death", HeroState);
        Run("wait 2.5");
        // About 2.7 s after death the music has faded to 0 and stopped.
        Assert.Equal(0, Get<AudioSource>("BGMSource").volume, 2);
        Assert.False(Get<AudioSource>("BGMSource").isPlaying);
        Run("wait 0.5");
        Assert.True(Get<Image>("LoseFadePanel").color.a > 0.9f);
        Assert.Equal("baizhenClip", Get<AudioSource>("UIFXSource").clip.name);
        Assert.False(Get<Image>("GameOverImage").enabled);
        Run("wait 1.2");
        // The game-over image follows the fade panel by about 1.2 s.
        Assert.True(Get<Image>("GameOverImage").enabled);
        Assert.True(Obj("GameOverPanel").activeSelf);
        Assert.Equal(1, Get<CanvasGroup>("GameOverPanel").alpha);
    }
}
