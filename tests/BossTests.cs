/*
 * Tests the boss: its AI state machine, how it takes hits, its attack clips and projectiles, its
 * death and the best time it writes, the difficulty settings, the second boss, single combo steps
 * and the training scene. Ai reads the AI state from Enemy's private currentState field and
 * reduces it to the state's type name, while BossState names the animation state. Place moves both
 * bodies and forces an AI state, so the next decision is taken from a known gap. The waits are
 * sized to cross exactly one decision tick.
 */
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Xunit;

public class BossTests : BattleTest
{
    /// <summary>
    /// Reflection ties this to the field's name: if it is renamed, GetField returns null and every
    /// use of Ai throws.
    /// </summary>
    string Ai => typeof(Enemy).GetField("currentState", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Boss).GetType().Name;

    /// <summary>
    /// Both bodies are put at y 0, so only the x gap between them matters.
    /// </summary>
    void Place(float heroX, float bossX, NPCstate state)
    {
        Hero.transform.position = new Vector3(heroX, 0);
        Boss.transform.position = new Vector3(bossX, 0);
        Boss.SwitchState(state);
    }

    [Fact]
    public void IdleDecidesByDistanceEveryPointSixSeconds()
    {
        EnterFight();
        // A 130 unit gap: nothing changes at 0.5 s, and the run begins at 0.62 s, matching a 0.6 s
        // tick.
        Place(-100, 30, NPCstate.idle);
        Run("wait 0.5");
        Assert.Equal("EnemyIdleState", Ai);
        Run("wait 0.12");
        Assert.Equal("EnemyRunState", Ai);
        Assert.Equal(Boss.runSpeed, Boss.currentSpeed);

        // A 110 unit gap gives walking instead of running.
        Place(-100, 10, NPCstate.idle);
        Run("wait 0.62");
        Assert.Equal("EnemyMoveState", Ai);

        // A 60 unit gap starts a combo.
        Place(-100, -40, NPCstate.idle);
        Run("wait 0.62");
        Assert.Equal("EnemyComboState", Ai);
    }

    [Fact]
    public void WalkingBacksOffStopsWalksOnAndRunsByDistanceAndRunningHandsBackToWalking()
    {
        EnterFight();
        // Walking with a 40 unit gap backs off, and the positive velocity takes it away from the
        // hero at -100.
        Place(-100, -60, NPCstate.move);
        Run("wait 0.32");
        Assert.True(Boss.back);
        Assert.True(Boss.rb.velocity.x > 0);

        // At 70 units the walk stops and the boss idles.
        Place(-100, -30, NPCstate.move);
        Run("wait 0.32");
        Assert.Equal("EnemyIdleState", Ai);

        // At 90 units it keeps walking toward the hero.
        Place(-100, -10, NPCstate.move);
        Run("wait 0.32");
        Assert.True(Boss.front);
        Assert.Equal("EnemyMoveState", Ai);

        // At 120 units walking turns into running.
        Place(-100, 20, NPCstate.move);
        Run("wait 0.32");
        Assert.Equal("EnemyRunState", Ai);

        // Running at 80 units hands back to walking.
        Place(-100, -20, NPCstate.run);
        Run("wait 0.32");
        Assert.Equal("EnemyMoveState", Ai);
    }

    [Fact]
    public void ACloseComboRunsItsStepsOneAfterAnotherThenIdlesAndAHurtInterruptsIt()
    {
        EnterFight();
        // The player is made invulnerable for a long time so its reactions stay out of the combo.
        Hero.data.invulnerable = true;
        Hero.data.invulnerableCounter = 100;
        Place(-100, -60, NPCstate.combo);
        var states = new System.Collections.Generic.List<string>();
        // Up to 300 frames of 0.0166 s, about 5 s, each new animation state is recorded while the
        // combo state lasts.
        for (int i = 0; i < 300 && Ai == "EnemyComboState"; i++) { Run("wait 0.0166"); if (states.LastOrDefault() != BossState) states.Add(BossState); }
        Assert.Equal("EnemyIdleState", Ai);
        Assert.Contains(states, s => s != "idle");
        Assert.Equal("idle", states.Last());

        Place(-100, -60, NPCstate.combo);
        Run("wait 0.1");
        // Guard and the heavy-attack and evade flags are cleared because each of them can stop a
        // hit from interrupting.
        BossData.currentGuard = 0;
        Boss.isHeavyAttack = Boss.isEvade = false;
        Boss.OnTakeDamage(Hero.transform.Find("JabAttack"));
        Run("wait 0.05");
        Assert.Equal("EnemyHurtState", Ai);
        Assert.Equal("hurt", BossState);
    }

    [Fact]
    public void ItsSwingsHurtThePlayer()
    {
        EnterFight();
        // A 40 unit gap with the combo forced, so its swings reach the player within 3 s.
        Place(-60, -20, NPCstate.combo);
        Run("wait 3");
        Assert.True(HeroData.currentHealth < HeroData.maxHealth);
    }

    [Fact]
    public void AHitWithItsGuardUsedUpHurtsAndPushesItAndAHeavyAttackTagPlaysHeavyHurt()
    {
        EnterFight();
        HoldBoss(-60, -35);
        // Key 1 is the jab, which uses up the boss's guard.
        Run("tap 1");
        Assert.Equal("jab", HeroState);
        Run("wait 0.3");
        Assert.Equal(0, BossData.currentGuard);
        Assert.Equal("hurt", BossState);
        Assert.True(Boss.isHurt);
        // The hit pushes the boss right, past its starting x.
        Assert.True(Boss.transform.position.x > -35);
        Assert.Equal("behit1", Get<AudioSource>("EnemyFXSource").clip.name);
        Run("wait 1");
        Assert.False(Boss.isHurt);
        Assert.Equal("EnemyIdleState", Ai);

        // Damage from the SlashAttack hitbox plays heavyHurt instead of hurt.
        Boss.OnTakeDamage(Hero.transform.Find("SlashAttack"));
        Run("wait 0.05");
        Assert.Equal("heavyHurt", BossState);
    }

    [Fact]
    public void HeavyAttacksAndEvadesAreNotInterrupted()
    {
        EnterFight();
        HoldBoss(-60, -35);
        BossData.currentGuard = 0;
        // The heavy-attack flag keeps the jab from interrupting, even with no guard.
        Boss.isHeavyAttack = true;
        Boss.anim.Play("heavyAttack2");
        Run("wait 0.05");
        Boss.OnTakeDamage(Hero.transform.Find("JabAttack"));
        Run("wait 0.05");
        Assert.Equal("heavyAttack2", BossState);
        Assert.False(Boss.isHurt);

        // A hurt that ends the evade also clears the animator's evade flag.
        Boss.isHeavyAttack = false;
        // Forcing the evade state sets the animator's isEvade flag.
        Boss.SwitchState(NPCstate.evade);
        Assert.True(Boss.anim.GetBool("isEvade"));
        Boss.anim.Play("heavyHurt");
        Run("wait 0.05");
        Assert.Equal("EnemyHurtState", Ai);
        Assert.False(Boss.anim.GetBool("isEvade"));
    }

    [Fact]
    public void ThePlayersReadingMarksItsAttackForAMoment()
    {
        EnterFight();
        HoldBoss(-60, 60);
        // Reading 2, 3 marks the player's attack, and the mark clears by 1.3 s.
        Hero.reading.Invoke(2, 3);
        Assert.True(Boss.isPlayerAttack);
        Run("wait 1.3");
        Assert.False(Boss.isPlayerAttack);
        Hero.reading.Invoke(1, 1);
        // Neither 1, 1 nor 99, 4 sets the mark.
        Hero.reading.Invoke(99, 4);
        Assert.False(Boss.isPlayerAttack);
    }

    [Fact]
    public void ClipsPushMoveAtConstantSpeedAndThrowBladeQiThatVanish()
    {
        EnterFight();
        HoldBoss(-100, 60);
        // The stand clip turns on constant velocity, pushing the boss left at 35 to 40 units a
        // second until about 1.15 s.
        Boss.anim.Play("stand");
        Run("wait 0.45");
        Assert.True(Boss.GetComponent<ForceManager>().isConstantVelocity);
        Assert.InRange(Boss.rb.velocity.x, -40, -35);
        Run("wait 0.7");
        Assert.False(Boss.GetComponent<ForceManager>().isConstantVelocity);
        Assert.Equal(0, Boss.rb.velocity.x);

        Boss.anim.Play("slash");
        Run("wait 0.6");
        // The slash spawns a blade qi clone by 0.6 s.
        var blade = Obj("BladeQi1(Clone)");
        Assert.NotNull(blade);
        float x = blade.transform.position.x;
        Run("wait 1");
        // It travels 60 units left in one second.
        Assert.Equal(x - 60, blade.transform.position.x, 0);
        Run("wait 4.5");
        // About 5.5 s after it appears, the clone has been destroyed.
        Assert.Null(Obj("BladeQi1(Clone)"));
    }

    [Fact]
    public void AHardHitOnItsStoneSkinKnocksItOut()
    {
        EnterFight();
        HoldBoss(-60, -35);
        Run("wait 3");
        // Full guard and the spell flag go with the stone-skin clip, so the hits land on the
        // stone.
        BossData.currentGuard = 100;
        Boss.isSpell = true;
        Boss.anim.Play("solidStone");
        Run("wait 0.1", "tap j", "wait 0.5");
        Assert.Equal(BossData.maxHealth, BossData.currentHealth); // a light hit lands on the stone alone
        Assert.Equal("fashu_tttb_success", Get<AudioSource>("EnemyFXSource").clip.name);
        // Key 4 is the hard hit that breaks the stone.
        Run("tap 4", "wait 0.3");
        Assert.DoesNotContain("Warning: 未找到 Data 组件", Log);
        Assert.Contains("打破敌人的铜头铁臂", Log);
        Assert.Equal("hurt", BossState);
        // Breaking it ends the color change and puts the boss in hurt.
        Assert.False(Boss.GetComponent<SolidStone>().changeColor);
    }

    [Fact]
    public void ItsDeathEndsTheFightWithTheWinSequenceAndANewBestTime()
    {
        EnterFight();
        HoldBoss(-60, -35);
        // Five health is less than one jab, so the jab kills.
        BossData.currentHealth = 5;
        Run("tap 1", "wait 0.3");
        Assert.True(Boss.isDead);
        Assert.Equal("death", BossState);
        Assert.False(Boss.rb.simulated);
        // The win slows time to 0.1 until about 5 s later.
        Assert.Equal(0.1f, Time.timeScale, 3);
        Assert.True(Get<Image>("De").enabled);
        Assert.Equal("battle_win", Get<AudioSource>("UIFXSource").clip.name);
        Assert.True(Object.FindObjectOfType<UnityEngine.Rendering.Volume>().profile.components.OfType<Vignette>().Single().rounded.value);
        Assert.Contains("新纪录", Log);
        Assert.True(Obj("PanelNew").activeSelf);
        // No best time was stored before, so any win is a new record.
        Assert.True(PlayerPrefs.GetFloat("大圣残躯-行者") > 0);
        Assert.False(Get<AudioSource>("BGMSource").isPlaying);

        Run("wait 5");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Get<Image>("De").enabled);
        Run("wait 1");
        // A second after time returns to normal the boss object is gone and the record panel shows
        // one ball used.
        Assert.Null(Obj("DaSheng"));
        Assert.False(Hero.inputControl.PlayerInput.Jump.enabled);
        Assert.True(Obj("Record").activeSelf);
        Assert.Equal("1", Get<TMPro.TMP_Text>("BattleData_ballCount").text);
        // Escape closes the record panel and, by 4 s later, the win panel is fully shown.
        Run("tap escape", "wait 4");
        Assert.False(Obj("Record").activeSelf);
        Assert.Equal(1, Get<CanvasGroup>("GameWinPanel").alpha);
        Run("click ClosePanelButton", "wait 1.1");
        Assert.False(Obj("GameWinPanel").activeSelf);
    }

    [Fact]
    public void ASlowerWinKeepsTheOldBestTime()
    {
        // A stored best of 0.1 s is faster than any real win, so it must survive.
        PlayerPrefs.SetFloat("大圣残躯-行者", 0.1f);
        EnterFight();
        HoldBoss(-60, -35);
        BossData.currentHealth = 5;
        Run("tap 1", "wait 0.3");
        Assert.Contains("旧纪录", Log);
        Assert.False(Obj("PanelNew").activeSelf);
        Assert.Equal(0.1f, PlayerPrefs.GetFloat("大圣残躯-行者"));
    }

    [Fact]
    public void TheChosenDifficultySetsItsHealthGuardAndHitboxDamage()
    {
        // The Qitian difficulty sets the boss's health to 3000 and its guard to 30, and gives each
        // hitbox its own damage.
        EnterFight(difficulty: "QitianButton");
        Assert.Equal(3000, BossData.maxHealth);
        Assert.Equal(3000, BossData.currentHealth);
        Assert.Equal(30, BossData.guard);
        Assert.Equal(35, Boss.transform.Find("slash").GetComponent<Attack>().Damage);
        Assert.Equal(150, Boss.transform.Find("jab").GetComponent<Attack>().Damage);
        Assert.Equal(30, Boss.transform.Find("stand").GetComponent<Attack>().Damage);
    }

    [Fact]
    public void TheTigerPioneerFightsWithItsOwnSoundsAndPushes()
    {
        // The second boss needs both its menu button and the scene to load.
        EnterFight("TigerPioneerButton", "TigerPioneer");
        Assert.IsType<TigerPioneerAudio>(Boss.enemyAudio);
        // From 40 units away the jab clip starts with a voice line, then pushes the boss left at
        // 50 to 60 units a second.
        HoldBoss(-100, -60);
        Boss.anim.Play("jab");
        Run("wait 0.1");
        Assert.Equal("voice_heavy_attack_1", Get<AudioSource>("EnemyFXSource").clip.name);
        Run("wait 0.05");
        Assert.InRange(Boss.rb.velocity.x, -60, -50);
    }

    [Fact]
    public void ComboStepsSetFlagsAndTriggersAndTellWhenTheyAreDone()
    {
        EnterFight();
        HoldBoss(-60, 60);
        // The appel step is run on its own, outside a combo.
        var appel = Get<WuKong2>("DaSheng").comboSteps.Single(s => s.animStateName == "appel");
        appel.Execute(Boss, Vector2.left);
        Assert.True(Boss.isEvade);
        Assert.False(Boss.isAttack);
        Assert.True(Boss.anim.GetBool("isEvade"));
        Assert.Equal("wk_appel", Get<AudioSource>("EnemyFXSource").clip.name);
        Assert.False(appel.IsFinished(Boss));
        Run("wait 0.05");
        // 0.05 s after the step starts it is still not finished.
        Assert.False(appel.IsFinished(Boss));
        Run("wait 0.6");
        // By 0.65 s it is.
        Assert.True(appel.IsFinished(Boss));
        Boss.isEvade = true;
        // CleanUp clears isEvade even when it was set again by hand.
        appel.CleanUp(Boss);
        Assert.False(Boss.isEvade);
    }

    [Fact]
    public void TrainingKeepsTheBossStillAndItsKeysAndButtonsStartItsMoves()
    {
        // Training is reached from the main menu rather than through EnterFight, so Boss is taken
        // from the Train scene here.
        Run("wait 0.2", "click TrainButton", "wait 6");
        Assert.Equal(new[] { "Persistent", "Train" }, World.LoadedScenes);
        Boss = Get<Enemy>("DaSheng");
        Assert.True(Obj("TrainingButtons").activeSelf);
        Assert.True(Boss.trainingMode);
        Run("wait 2");
        // In training the boss stays idle instead of deciding by distance.
        Assert.Equal("EnemyIdleState", Ai);
        Assert.Equal("idle", BossState);

        // Keys b, n and m start the slash, the guarded slash and the stone skin.
        Run("tap b");
        Assert.Equal("slash", BossState);
        Assert.True(Boss.isHeavyAttack);
        Run("wait 1.5", "tap n");
        Assert.Equal("slash-guard-1", BossState);
        Run("wait 1.5", "tap m");
        Assert.Equal("solidStone", BossState);
        Assert.True(Boss.isSpell);
        Run("wait 0.5");
        // The stone color change lasts about 1.5 s.
        Assert.True(Boss.GetComponent<SolidStone>().changeColor);
        Run("wait 1.5");
        Assert.False(Boss.GetComponent<SolidStone>().changeColor);
        // Holding d for 1.6 s brings the player in front of the boss before the jab button is
        // clicked.
        Run("press d", "wait 1.6", "release d", "click JabTrainButton", "wait 0.05");
        Assert.Equal("jab", BossState);
        Assert.True(Boss.isAttack);
        Run("wait 1");
        Assert.True(Get<Data>("Player").currentHealth < 500); // it faces the player

        // A practice kill is no record: no boss was chosen.
        Get<Data>("DaSheng").currentHealth = 5;
        Get<Data>("DaSheng").TakeDamage(Obj("LightAttack").GetComponent<Attack>());
        Assert.True(Boss.isDead);
        Assert.DoesNotContain(Log, l => l.Contains("纪录"));
    }
}
