using UnityEngine;

/// <summary>Enters a fight from the start command: new game, a boss, a long press on a difficulty,
/// then the countdown.</summary>
public abstract class BattleTest : GameTest
{
    protected Character Hero;
    protected Enemy Boss;
    protected Data HeroData, BossData;

    protected void EnterFight(string bossButton = "DaShengButton", string boss = "DaSheng", string difficulty = "XingzheButton", bool countdown = true)
    {
        Run("wait 0.2", "click NewGameButton", "wait 1.5", "click " + bossButton,
            "pointer enter " + difficulty, "pointer down " + difficulty, "wait 1.2", "pointer up " + difficulty, "wait 0.6");
        Hero = Get<Character>("Player");
        Boss = Get<Enemy>(boss);
        HeroData = Hero.data;
        BossData = Get<Data>(boss);
        if (countdown) Run("wait 4.5");
    }

    /// <summary>The boss takes no decisions, as in training, so the player's moves can be watched alone.</summary>
    protected void HoldBoss(float heroX, float bossX)
    {
        Boss.trainingMode = true;
        Boss.SwitchState(NPCstate.idle);
        Hero.transform.position = new Vector3(heroX, 0);
        Boss.transform.position = new Vector3(bossX, 0);
        Boss.transform.localScale = new Vector3(bossX > heroX ? -1 : 1, 1, 1);
        Run("wait 0.1");
    }

    protected string HeroState => Hero.GetComponent<Animator>().currentState;
    protected string BossState => Boss.anim.currentState;
}
