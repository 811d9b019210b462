/*
 * Battle tests that start a fight, hold the boss in place with HoldBoss, and then drive the hero
 * with key taps, presses and releases. Number keys pick a ball from the spawned row by its 1-based
 * position, while letter keys trigger the parry, dodge, appel, the two spells and the drink. Each
 * test reads the outcome from the hero and boss animation states, the CountManager counters,
 * attack damage, audio clips, lights, colliders and positions. Row() gives the current ball row in
 * order, and several tests compare it before and after a tap.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Xunit;

public class SkillTests : BattleTest
{
    [Fact]
    public void ANumberKeyClearsTheBallWithItsNeighboursIntoAMultipliedMove()
    {
        EnterFight();
        HoldBoss(-60, 60);
        Run("wait 3");
        Assert.Equal(new[] { "jab", "ding", "ding", "stand", "stand", "stand" }, Row());
        // Balls are spaced 140 apart, so the sixth ball (index 5) sits at 1700 - 140 × 5 = 1000.
        Assert.Equal(1700 - 140 * 5, Obj("SpawnerMobile").transform.Cast<Transform>().Last().position.x, 1);

        // Key 5 picks the fifth ball, a stand, and the three trailing stand balls all leave the
        // row together, which drops ballCount to 3.
        Run("tap 5");
        Assert.Equal(new[] { "jab", "ding", "ding" }, Row());
        Assert.Equal(3, CountManager.Instance.ballCount);
        Assert.Equal("stand", HeroState);
        // The damage is 60 while the combo plays, three times the 20 the attack returns to after
        // about 3 s.
        Assert.Equal(60, Get<Attack>("StandAttack").Damage);
        Assert.Equal("multi_attack", Get<AudioSource>("PlayerFXSource").clip.name);
        Run("wait 0.5");
        Assert.True(Get<Light2D>("MultiAttackLight").intensity > 1);
        Run("wait 2.6");
        Assert.Equal(20, Get<Attack>("StandAttack").Damage);

        var row = Row();
        // Key 0 matches no ball, so the row and ballCount stay unchanged.
        Run("tap 0");
        Assert.Equal(row, Row());
        Assert.Equal(3, CountManager.Instance.ballCount);
    }

    [Fact]
    public void FourMatchingBallsMakeTheHeavySlash()
    {
        // With the slash-only prefab, the row after 6 s holds four slash balls once the dings in
        // between are cleared.
        Assets.chosenBallPrefab.SetSlashOnlyBall();
        EnterFight();
        HoldBoss(-60, 60);
        Run("wait 6");
        Assert.Equal(new[] { "slash", "ding", "ding", "slash", "slash", "slash", "solidStone", "slash" }, Row());
        // Ball 2, a ding, is used first; the later tap on ball 1 then triggers the heavy slash.
        Run("tap 2", "wait 1");
        Run("tap 1");
        Assert.Equal("slash", HeroState);
        Assert.True(Hero.isHeavyAttack);
        // After the heavy slash the counter reads 4 and the slash attack deals 100; a strong
        // camera shake follows within 0.4 s.
        Assert.Equal(4, CountManager.Instance.fourBallHeavyATKCount);
        Assert.Equal(100, Get<Attack>("NormalSlashAttack").Damage);
        Run("wait 0.4");
        Assert.Contains("Camera shake (StrongImpulseSource)", Log);
    }

    [Fact]
    public void ParryOpensTheWindowAndNumberKeysRunBothGuardCounters()
    {
        EnterFight();
        HoldBoss(-60, 20);
        Run("wait 3");
        Boss.anim.Play("slash");
        // A j tap about 0.2 s into the boss swing is a successful parry: time slows to 0.2, the
        // parry light turns on and the hero takes no damage.
        Run("wait 0.2", "tap j", "wait 0.2");
        Assert.False(BossData.isParry);
        Assert.True(HeroData.isParry);
        Assert.Equal(0.2f, Time.timeScale, 3);
        Assert.True(Get<ParryLight>("ParryLight").lightTip.enabled);
        Assert.Equal(1, CountManager.Instance.parryCount);
        Assert.Equal("wk_parry", Get<AudioSource>("PlayerFXSource").clip.name);
        Assert.Equal(HeroData.maxHealth, HeroData.currentHealth);
        Assert.True(Hero.transform.Find("Sprite").GetComponent<SpriteRenderer>().blockColor.a < 1);
        Run("wait 0.4");
        // Normal time speed comes back within 0.4 s of the parry.
        Assert.Equal(1, Time.timeScale);

        // Key 4 during the parry window gives the first guard counter, ends the window and uses
        // one stand ball.
        Run("wait 0.4", "tap 4");
        Assert.Equal("standGuard1", HeroState);
        Assert.False(HeroData.isParry);
        Assert.False(Get<ParryLight>("ParryLight").lightTip.enabled);
        Assert.Equal(new[] { "jab", "ding", "ding", "stand", "stand" }, Row());

        Run("wait 0.05");
        // The parry window is reopened directly here, so a second tap on 4 gives the second guard
        // counter and uses one more stand.
        HeroData.Parry();
        Run("wait 0.5", "tap 4");
        Assert.Equal("standGuard2", HeroState);
        Assert.Equal(new[] { "jab", "ding", "ding", "stand" }, Row());

        Run("wait 1");
        HoldBoss(-60, 20);
        Boss.anim.Play("slash");
        Run("wait 0.2", "tap j", "wait 1", "tap 1");
        Assert.Equal("jabGuard2", HeroState);
        // The jab guard counter switches the hero's box collider off for its duration and gives it
        // back afterwards, with the hero back on the ground at y = 0.
        Assert.False(Hero.boxColl.enabled);
        Run("wait 1");
        Assert.True(Hero.boxColl.enabled);
        Assert.Equal(0, Hero.transform.position.y, 1);
    }

    [Fact]
    public void EvadeGoesByFacingInputAndRunAndAppelSlipsAway()
    {
        EnterFight();
        HoldBoss(-60, 60);
        Run("tap k");
        // Tapping k with no input evades backward and makes the hero invulnerable until the evade
        // ends.
        Assert.Equal("evadeBack", HeroState);
        Assert.True(HeroData.invulnerable);
        Run("wait 0.4");
        Assert.True(Hero.transform.position.x < -67); // the ground slows it once per step
        Run("wait 1", "press d", "wait 0.1", "tap k");
        Assert.Equal("evadeFront", HeroState);
        // Holding leftShift with a still gives evadeFront, so the direction is not taken from the
        // a or d key alone.
        Run("release d", "wait 1", "press leftShift", "press a", "wait 0.1", "tap k");
        Assert.Equal("evadeFront", HeroState);
        Run("release a", "release leftShift", "wait 1");
        Assert.False(Hero.isEvade);
        Assert.False(HeroData.invulnerable);

        Run("tap l");
        Assert.Equal("appel", HeroState);
        Assert.False(Hero.boxColl.enabled);
        Run("wait 0.7");
        Assert.True(Hero.boxColl.enabled);
        Assert.False(Hero.isEvade);

        // The bodies' boxes stop each other; without its box the appel slips into the boss, on the floor.
        HoldBoss(-60, -45);
        Run("press d", "wait 0.3", "release d");
        // A 0.3 s walk right from -60 ends at -59 because the boss's box blocks the hero; the
        // appel then carries the hero past -56.
        Assert.Equal(-59, Hero.transform.position.x, 1);
        Run("press leftShift", "press a", "wait 0.02", "tap l", "release a", "release leftShift", "wait 0.4");
        Assert.True(Hero.transform.position.x > -56);
        Run("wait 0.5");
        Assert.True(Hero.boxColl.enabled);
        Assert.True(Hero.physicsCheck.isGround);
        Assert.Equal(0, Hero.transform.position.y, 1);
    }

    [Fact]
    public void ABossSwingDuringTheDodgeIsAPerfectDodge()
    {
        EnterFight();
        HoldBoss(-60, -20);
        Boss.anim.Play("slash");
        // A dodge about 0.25 s into the boss swing counts as a perfect dodge, which starts the
        // shadow effect and leaves health full.
        Run("wait 0.25", "tap k", "wait 0.15");
        Assert.Equal("perfectDodge", HeroState);
        Assert.Equal(1, CountManager.Instance.perfectDodgeCount);
        Assert.Equal("wk_perfect_dodge", Get<AudioSource>("PlayerFXSource").clip.name);
        Assert.True(Obj("ShadowEffect").activeSelf);
        Assert.Equal(HeroData.maxHealth, HeroData.currentHealth);
        Run("wait 0.8");
        Assert.False(Hero.isPerfectDodge);
        Assert.False(Obj("ShadowEffect").activeSelf);
    }

    [Fact]
    public void DingFreezesTheBossUntilItThawsIntoAKnockOut()
    {
        EnterFight();
        HoldBoss(-60, -20);
        // q casts ding: the boss is frozen with animation speed 0, and the spell's mask starts
        // almost full.
        Run("tap q", "wait 0.3");
        Assert.Equal("ding", HeroState);
        Assert.True(BossData.isFrozen);
        Assert.Equal(0, Boss.anim.speed);
        Assert.True(Obj("DingEffect").activeSelf);
        Assert.Equal("fashu_dss_hit", Get<AudioSource>("EnemyFXSource").clip.name);
        Assert.Equal(1, CountManager.Instance.fashu1_Count);
        Assert.True(Get<Image>("Mask1Mobile").fillAmount > 0.9f);
        Run("wait 1", "tap q");
        // A second q during the cooldown does not cast again, so the count stays at 1.
        Assert.Equal(1, CountManager.Instance.fashu1_Count);
        Run("wait 2");
        Assert.False(BossData.isFrozen);
        Assert.False(Obj("DingEffect").activeSelf);
        // Once the freeze wears off about 3 s after the cast, the boss enters hurt.
        Assert.Equal("hurt", BossState);
        // By 8.8 s after the first cast the cooldown has run out and q counts a second cast.
        Run("wait 5.5", "tap q");
        Assert.Equal(2, CountManager.Instance.fashu1_Count);
    }

    [Fact]
    public void AFreezeEndsTheBossParryWindowSoItsHitsLandAgain()
    {
        EnterFight();
        HoldBoss(-60, -30);
        Run("tap q", "wait 0.07");
        // The boss parry is opened right after the freeze starts; the j hit after the thaw still
        // lowers the boss's health.
        BossData.Parry();
        Run("wait 0.5");
        Assert.True(BossData.isFrozen);
        Run("wait 3.2", "tap j", "wait 0.4");
        Assert.True(BossData.currentHealth < BossData.maxHealth);
    }

    [Fact]
    public void AHeavyHitBreaksTheFreezeEarlyWithoutAKnockOut()
    {
        EnterFight();
        HoldBoss(-60, -30);
        Run("tap q", "wait 0.5");
        Assert.True(BossData.isFrozen);
        // A heavy hit from ball 1 ends the freeze before its timer does, and the boss does not
        // enter hurt.
        Run("wait 0.6", "tap 1", "wait 0.5");
        Assert.False(BossData.isFrozen);
        Assert.False(Obj("DingEffect").activeSelf);
        Assert.NotEqual("hurt", BossState);
    }

    [Fact]
    public void SolidStoneTintsThePlayerTakesLightHitsOnTheStoneAndAHeavySwingKnocksItOut()
    {
        EnterFight();
        HoldBoss(-60, -30);
        Run("tap e");
        Boss.anim.Play("slash");
        Run("wait 0.5");
        Assert.Equal("solidStone", HeroState);
        Assert.Equal(HeroData.maxHealth, HeroData.currentHealth);
        // While the stone spell lasts, the sprite's block colour has red 0, and a boss slash
        // leaves health full.
        Assert.Equal(0, Hero.transform.Find("Sprite").GetComponent<SpriteRenderer>().blockColor.r);
        Assert.Equal(1, CountManager.Instance.fashu2_Count);
        Boss.anim.Play("heavyAttack2");
        // The loop steps about one 60 Hz frame at a time for up to about 1 s, stopping as soon as
        // the state leaves solidStone.
        for (int i = 0; i < 60 && HeroState == "solidStone"; i++) Run("wait 0.0166");
        Assert.Equal("knockOut", HeroState);
        Assert.Equal("wk_fashu_tttb_success", Get<AudioSource>("PlayerFXSource").clip.name);
        Run("wait 1.5");
        Assert.Equal(1, Hero.transform.Find("Sprite").GetComponent<SpriteRenderer>().blockColor.r);
        Assert.True(Hero.boxColl.enabled);
        Run("tap e");
        // A second e during the cooldown does not cast, so the count stays at 1.
        Assert.Equal(1, CountManager.Instance.fashu2_Count);

        // The stone ball switches the box off in code; the spell's end gives it back, standing.
        HoldBoss(-60, 60);
        Run("wait 3");
        // IndexOf is 0-based and keys are 1-based, hence the +1; a missing ball would give key 0,
        // which picks nothing.
        Run("tap " + (System.Array.IndexOf(Row(), "solidStone") + 1));
        Assert.Equal("solidStone", HeroState);
        Assert.False(Hero.boxColl.enabled);
        Run("wait 1.5");
        Assert.True(Hero.boxColl.enabled);
        Assert.Equal(0, Hero.transform.position.y, 1);
    }

    [Fact]
    public void DrinkHealsAfterASecondAndLowersTheGourdUntilItIsEmpty()
    {
        EnterFight();
        HoldBoss(-60, 60);
        HeroData.currentHealth = 100;
        Run("tap r", "wait 0.8");
        Assert.Equal("drink", HeroState);
        // The heal lands between 0.8 s and 1.1 s after the tap: 100 becomes 250, a gain of 150,
        // and the drink count falls to 4.
        Assert.Equal(100, HeroData.currentHealth);
        Run("wait 0.3");
        Assert.Equal(250, HeroData.currentHealth);
        Assert.Equal(0.5f, Get<Image>("PlayerHealthGreen").fillAmount, 3);
        Assert.Equal(4, Get<PlayerStatBar>("PlayerStatBar").currentDrinkCount);
        Assert.Equal(1, CountManager.Instance.drinkCount);
        Run("wait 2");
        Assert.True(Get<Image>("DrinkVolume").fillAmount < 0.85f);
        // The delayed PlayerHealth bar reaches the same 0.5 as the green bar within 2 s, while the
        // DrinkVolume fill drops below 0.85.
        Assert.Equal(0.5f, Get<Image>("PlayerHealth").fillAmount, 2);

        // Setting the count to 1 makes the next drink empty the gourd, so across both taps only
        // one heal of 150 lands: 250 becomes 400.
        Get<PlayerStatBar>("PlayerStatBar").currentDrinkCount = 1;
        Run("tap r", "wait 1.2");
        Assert.True(Hero.isDrinkEmpty);
        Run("wait 1.5", "tap r", "wait 1.2");
        Assert.Equal("drink", HeroState);
        Assert.Equal(400, HeroData.currentHealth);
    }

    [Fact]
    public void WalkingWhileDrinkingSwitchesToTheWalkingDrinkAndASpellCancelsTheHeal()
    {
        EnterFight();
        HoldBoss(-60, 60);
        HeroData.currentHealth = 100;
        Run("tap r", "wait 0.2", "press d", "wait 0.2");
        // Pressing d during the drink swaps to the walking drink and moves the hero right, and the
        // heal still lands at 250.
        Assert.Equal("walk-front-drink", HeroState);
        Assert.True(Hero.rb.velocity.x > 0);
        Run("release d", "wait 1.5");
        Assert.Equal(250, HeroData.currentHealth);

        // Casting q during the drink sends the hero back to idle, and health stays at 250.
        Run("wait 1", "tap r", "wait 0.2", "tap q", "wait 1.2");
        Assert.Equal("idle", HeroState);
        Assert.Equal(250, HeroData.currentHealth);
    }

    [Fact]
    public void BallsInTheAirMakeTheAirMoveAndFourAfterAPerfectDodgeTheInstantOne()
    {
        EnterFight();
        HoldBoss(-60, 60);
        // Attacking in the air after a jump and then using ball 5 gives the first down attack.
        Run("wait 3", "tap space", "wait 0.1", "tap j", "tap 5");
        Assert.Equal("downATK_1", HeroState);

        Restart();
        Assets.chosenBallPrefab.SetStandOnlyBall();
        EnterFight();
        HoldBoss(-60, 60);
        Run("wait 6", "tap 2", "wait 1");
        Assert.Equal(new[] { "stand", "stand", "stand", "stand", "solidStone", "stand" }, Row());
        HoldBoss(-60, -20);
        Boss.anim.Play("slash");
        // A ball tap right after a perfect dodge gives the instant stand move, and the counter
        // reads 4.
        Run("wait 0.25", "tap k", "wait 0.3", "tap 1");
        Assert.Equal("instantStand", HeroState);
        Assert.Equal(4, CountManager.Instance.fourBallHeavyATKCount);
    }

    [Fact]
    public void TheWindowsSpawnerWorksTheSameWayWhenShown()
    {
        EnterFight();
        Assert.False(Obj("SpawnerWin").activeSelf);
        Obj("SpawnerWin").SetActive(true);
        Run("wait 0.5");
        var balls = Obj("SpawnerWin").transform.Cast<Transform>().Where(t => t.name.StartsWith("Ball_")).ToList();
        // The Windows spawner places its balls with the same 140 spacing (200, 340, 480) once it
        // is shown, and key 1 clears all of them.
        Assert.Equal(new[] { 200f, 340f, 480f }, balls.Select(b => b.position.x));
        Assert.All(balls, b => Assert.Equal("stand", b.tag));
        Run("tap 1");
        Assert.DoesNotContain(Obj("SpawnerWin").transform.Cast<Transform>(), t => t.name.StartsWith("Ball_"));
    }
}
