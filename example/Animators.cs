// The animator controllers, as host data: the states, their StateMachineBehaviours and clip
// lengths, and the clips' timed actions (hitboxes on for the swing, combo windows, pushes, sounds,
// effects), as the editor's controllers and clips hold them.
using UnityEngine;

/// <summary>
/// Each builder makes a new controller per call; State returns an AnimatorState whose helpers
/// chain, adding behaviours, shown boxes and timed messages in one expression.
/// </summary>
public static class Animators
{
    /// <summary>
    /// Character is looked up when the timed action runs, so BodyBack and the player's solidStone
    /// need one on the animated object.
    /// </summary>
    static Character Hero(Animator a) => a.GetComponent<Character>();

    /// <summary>An attack clip: its hitbox on for the swing, the parry box with it, trail and charge glow.</summary>
    static AnimatorState Swing(this AnimatorState s, string hitbox, float from = 0.25f, float to = 0.5f) =>
        s.Show(hitbox, from, to).Show("ParryBox", from - 0.1f, to).Message(from - 0.1f, "StartTrail").Message(to, "StopTrail");

    /// <summary>The clip's end turns the body box back on that the move's code switched off.</summary>
    static AnimatorState BodyBack(this AnimatorState s) => s.At(0.9f, a => Hero(a).boxColl.enabled = true);

    public static RuntimeAnimatorController Player()
    {
        var c = new RuntimeAnimatorController { name = "Player", defaultState = "idle" };
        c.State("idle", 1, loop: true);
        for (int i = 1; i <= 5; i++)
        {
            // Five light attacks share one length and window. Through Swing, LightAttack shows
            // from 0.25 to 0.45 and ParryBox from 0.25 − 0.1 = 0.15 to 0.45. The trail starts at
            // 0.15 and stops at 0.45, and FirstCombo at 0.1 comes before NormalAttackCombo at
            // 0.35.
            var s = c.State("normalAttack" + i, 0.5f).With<LightAttackFinished>().Swing("LightAttack", 0.25f, 0.45f)
                .Message(0.35f, "NormalAttackCombo").Message(0.1f, "FirstCombo");
            // Only the fifth hit sends XFrontFinalNormalAttackForce2; hits one to four send
            // XFrontForce1.
            s.Message(0.2f, i == 5 ? "XFrontFinalNormalAttackForce2" : "XFrontForce1");
        }
        c.State("heavyAttack", 0.7f).With<AttackFinish>().Swing("NormalSlashAttack").Message(0.2f, "XFrontDistanceForce2");
        // EndCharge at 0.7 follows the end of the 0.3 to 0.6 hitbox window. heavyAttack2 charges
        // with 2 instead of 1, and heavyAttack3 sends no charge messages.
        c.State("slash", 1f).With<AttackFinish>().Swing("SlashAttack", 0.3f, 0.6f).Message(0.1f, "QuickCharge", 1).Message(0.7f, "EndCharge");
        c.State("stand", 0.8f).With<AttackFinish>().Swing("StandAttack").Message(0.2f, "XFrontDistanceForce3");
        c.State("jab", 0.8f).With<AttackFinish>().Swing("JabAttack").Message(0.2f, "XFrontDistanceForce4");
        // The instant variants reuse the StandAttack and JabAttack boxes with an earlier, shorter
        // window and send no push message.
        c.State("instantStand", 0.6f).With<AttackFinish>().Swing("StandAttack", 0.15f, 0.4f);
        c.State("instantJab", 0.6f).With<AttackFinish>().Swing("JabAttack", 0.15f, 0.4f);
        c.State("heavyAttack2", 0.9f).With<AttackFinish>().Swing("HeavyAttack", 0.3f, 0.6f).Message(0.1f, "QuickCharge", 2).Message(0.7f, "EndCharge");
        c.State("heavyAttack3", 0.9f).With<AttackFinish>().Swing("HeavyAttack", 0.3f, 0.6f);
        c.State("downATK_1", 0.6f).With<AttackFinish>().Swing("DownAtk", 0.2f, 0.5f);
        // This state uses Show instead of Swing, so the kick gets no ParryBox and no trail
        // messages. downKick_2 shows no box at all and only pushes back.
        c.State("downKick_1", 0.6f).With<downKick>().With<AttackFinish>().Show("DownKick", 0.1f, 0.6f);
        c.State("downKick_2", 0.5f).With<AttackFinish>().Message(0.1f, "XBackForce1");
        foreach (var g in new[] { "slashGuard1", "standGuard1", "jabGuard2" })
        {
            // NextCombo at 0.3 falls inside the 0.2 to 0.5 GuardAttack window. slashGuard1 is the
            // only first guard state that skips BodyBack.
            var s = c.State(g, 0.8f).With<ParryFinish>().Swing("GuardAttack", 0.2f, 0.5f).Message(0.3f, "NextCombo");
            if (g != "slashGuard1") s.BodyBack();
        }
        // The second guard states send no NextCombo and never turn the body box back on.
        foreach (var g in new[] { "slashGuard2", "standGuard2" })
            c.State(g, 0.9f).With<ParryFinish>().Swing("GuardAttack", 0.25f, 0.55f);
        // Both evades keep PerfectDodgeBox shown from 0 to 0.5 and push with DodgeForce at 0.05.
        // appel has no dodge box and turns the body box back on instead.
        foreach (var e in new[] { "evadeFront", "evadeBack" })
            c.State(e, 0.5f).With<EvadeFinish>().Message(0.05f, "DodgeForce").Show("PerfectDodgeBox", 0f, 0.5f);
        c.State("appel", 0.6f).With<EvadeFinish>().Message(0.1f, "XBackForce2").BodyBack();
        c.State("perfectDodge", 0.5f).With<DodgeFinish>();
        c.State("hurt", 0.4f).With<DamageFinish>();
        c.State("heavyHurt", 0.8f).With<DamageFinish>();
        c.State("knockOut", 1.2f).With<DamageFinish>();
        c.State("ding", 0.8f).With<SpellFinish>().Show("DingBox", 0.3f, 0.6f);
        // The body box goes off at 0 while StoneBox shows from 0.05 to 0.95. This player state
        // sends no EndChange, unlike the boss version.
        c.State("solidStone", 1.2f).With<SpellFinish>().At(0, a => Hero(a).boxColl.enabled = false).Message(0.05f, "StartChange").Show("StoneBox", 0.05f, 0.95f);
        foreach (var d in new[] { "drink", "walk-front-drink", "walk-back-drink", "walk_front_drink_empty", "walk_back_drink_empty" })
            c.State(d, 2.5f).With<DrinkFinished>();
        c.State("flower", 0.5f, loop: true).With<FlourishFrontFinished>();
        // flower's entry transition names no source state and waits on isFlourish being true;
        // flower leaves for idle once it is false. air and land below work the same way on
        // isGround.
        c.Transition(null, "flower", a => a.GetBool("isFlourish"));
        c.Transition("flower", "idle", a => !a.GetBool("isFlourish"));
        c.State("air", 1, loop: true);
        c.State("land", 0.2f).With<LandFinish>().Message(0f, "PlayJumpDownAudio");
        c.Transition(null, "air", a => !a.GetBool("isGround"));
        c.Transition("air", "land", a => a.GetBool("isGround"));
        c.State("death", 1, loop: true);
        return c;
    }

    public static RuntimeAnimatorController Boss(bool tiger)
    {
        // tiger changes only the controller's name, the push message names and the extra audio
        // messages; the states and their timings are shared.
        var c = new RuntimeAnimatorController { name = tiger ? "TigerPioneer" : "DaSheng", defaultState = "idle" };
        c.State("idle", 1, loop: true);
        string near = tiger ? "XTPFrontDistanceForce2" : "XFrontDistanceForce2";
        string far = tiger ? "XTPFrontDistanceForce4" : "XFrontDistanceForce4";
        // The hitbox shown has the state's own name, which matches the per-state boxes the battle
        // scene builds. ParryBox opens at 0.2 and the push fires at 0.1, ahead of both boxes.
        AnimatorState Attack(string name, float length, string push)
        {
            var s = c.State(name, length).With<EnemyAttackFinish>().Show(name, 0.3f, 0.6f).Show("ParryBox", 0.2f, 0.6f).Message(0.1f, push);
            if (tiger) s.Message(0.05f, "PlayHeavyAttackAudio1").Message(0.35f, "PlayBadaozhanHitAudio1");
            return s;
        }
        // ProduceBladeQi carries 1, 2 and 3 across slash, heavyAttack2 and heavyAttack3, numbered
        // like the three BladeQi objects the scene hands to EffectManager.
        Attack("slash", 1.2f, near).Message(0.45f, "ProduceBladeQi", 1);
        // The constant velocity of 40 runs from 0.25 to 0.55, overlapping most of the 0.3 to 0.6
        // hitbox window.
        Attack("stand", 1.0f, far).Message(0.25f, "StartConstantVelocity", 40f).Message(0.55f, "StopConstantVelocity");
        Attack("jab", 1.0f, far);
        Attack("heavyAttack2", 1.4f, near).Message(0.5f, "ProduceBladeQi", 2);
        Attack("heavyAttack3", 1.4f, near).Message(0.5f, "ProduceBladeQi", 3);
        // In the guard list that follows, each state names its box: slash-guard-1 shows
        // slashGuard1, because the scene builds no box of its own under that name.
        Attack("normalSlash", 0.9f, near);
        // TrainingMode plays the first guard slash by its state name, slash-guard-1.
        foreach (var (g, box) in new[] { ("slashGuard1", "slashGuard1"), ("slash-guard-1", "slashGuard1"), ("slashGuard2", "slashGuard2"),
                                         ("standGuard1", "standGuard1"), ("standGuard2", "standGuard2"), ("jabGuard2", "jabGuard2") })
            c.State(g, 0.9f).With<EnemyParryFinish>().Show(box, 0.3f, 0.6f).Show("ParryBox", 0.1f, 0.6f)
                .Message(0.1f, tiger ? "XTPFrontDistanceForce3" : "XFrontDistanceForce3");
        // Unlike the player's stone state, this one sends EndChange at 0.95, the moment StoneBox
        // closes.
        c.State("solidStone", 1.5f).With<EnemySpellFinish>().At(0, a => a.GetComponent<Enemy>().boxColl.enabled = false).Message(0.05f, "StartChange").Show("StoneBox", 0.05f, 0.95f).Message(0.95f, "EndChange");
        // Each of the three evades clears Enemy.isEvade at 0.9; appel here has no push message.
        foreach (var e in new[] { "appel", "evadeFront", "evadeBack" })
            c.State(e, 0.6f).With<EnemyEvadeFinish>().At(0.9f, a => a.GetComponent<Enemy>().isEvade = false)
                .Message(0.05f, tiger ? "PlayEvadeAudio1" : "PlayDodgeAudio");
        c.State("hurt", 0.5f).With<EnemyHurtFinish>();
        c.State("heavyHurt", 0.8f).With<EnemyHurtFinish>();
        // death here does not loop and has no finishing behaviour; its only action is
        // DestroyAfterAnimation at 0.95.
        c.State("death", 1.5f).Message(0.95f, "DestroyAfterAnimation");
        return c;
    }
}
