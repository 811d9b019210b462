/*
 * Mirrors the character's state onto Animator parameters. Each frame, Update writes the forward
 * and backward horizontal speeds relative to facing, then SetAnimation copies the vertical speed
 * and the Character and PhysicsCheck flags into bools. The other public methods fire one-shot
 * triggers when outside code asks for an action. Animator, Rigidbody2D, PhysicsCheck and Character
 * must sit on the same GameObject; Awake fetches them once.
 */
using UnityEngine;

public class PlayerAnimation : MonoBehaviour
{
    private Animator anim;
    private Rigidbody2D rb;
    private PhysicsCheck physicsCheck;
    private Character character;

    private void Awake()
    {
        anim = GetComponent<Animator>();  //获取animator组件
        rb = GetComponent<Rigidbody2D>();  //获取刚体组件
        physicsCheck = GetComponent<PhysicsCheck>(); //获取物理检查组件
        character = GetComponent<Character>();  //获取角色组件
    }

    private void Update()
    {
        // Example: facing right with velocity.x of 3 gives FvelocityX 3 and BvelocityX -3, and
        // facing left swaps the signs. Any faceDir other than 1 or -1 leaves both parameters
        // unchanged.
        if (character.faceDir == 1)     //角色朝右
        {
            anim.SetFloat("FvelocityX", rb.velocity.x);  //前速度
            anim.SetFloat("BvelocityX", -rb.velocity.x);  //后速度
        }
        else if (character.faceDir == -1)	//角色朝左
        {
            anim.SetFloat("FvelocityX", -rb.velocity.x);
            anim.SetFloat("BvelocityX", rb.velocity.x);
        }
        SetAnimation();
    }

    public void SetAnimation()
    {
        anim.SetFloat("velocityY", rb.velocity.y);  //y轴速度
        anim.SetBool("isWalking", character.isWalking); //是否行走
        anim.SetBool("isRunning", character.isRunning); //是否跑步
        anim.SetBool("isGround", physicsCheck.isGround); //是否在地面
        anim.SetBool("isHurt", character.isHurt);  //是否受伤
        anim.SetBool("isDead", character.isDead);  //是否死亡
        anim.SetBool("isEvade", character.isEvade);  //是否闪避
        anim.SetBool("isPerfectDodge", character.isPerfectDodge);  //是否完美闪避
        anim.SetBool("isAttack", character.isAttack);  //是否攻击
        anim.SetBool("isLightAttack", character.isLightAttack);  //是否轻攻击
        // Some parameter names differ from their Character fields: isFlourish comes from
        // isFlourishFront and drink_empty from isDrinkEmpty, so renaming either side must keep
        // this mapping.
        anim.SetBool("isFlourish", character.isFlourishFront);  //是否花腔
        anim.SetBool("isSpell", character.isSpell);  //是否施法
        anim.SetBool("isDrink", character.isDrink);  //是否喝药
        anim.SetBool("drink_empty", character.isDrinkEmpty);  //是否喝空
    }

    public void RebindAnim()
    {
        // Animator.Rebind resets the Animator to its default state and rebinds its animated
        // properties.
        anim.Rebind();
    }

    /// <summary>
    /// The hurt trigger is skipped while character.isHeavyAttack is true; heavy hurt and knock-out
    /// use the same guard, but death does not.
    /// </summary>
    public void PlayerHurt()
    {
        if (!character.isHeavyAttack)
            anim.SetTrigger("hurt");
    }

    public void PlayerHeavyHurt()
    {
        if (!character.isHeavyAttack)
            anim.SetTrigger("heavyHurt");
    }

    //敌人击飞角色
    public void PlayerBeKnockOut()
    {
        if (!character.isHeavyAttack)
            anim.SetTrigger("knockOut");
    }

    public void PlayerDie()
    {
        anim.SetTrigger("death");
    }

    /// <summary>
    /// Running always picks the front evade. Otherwise the front evade needs faceDir and inputDir
    /// to have the same nonzero sign, as with faceDir -1 and inputDir -0.5. A zero inputDir while
    /// not running gives the back evade.
    /// </summary>
    public void Evade(float faceDir, float inputDir, bool isRunning)
    {
        if (isRunning)
        {
            anim.SetTrigger("evadeFront"); //前跳闪避
        }
        else if ((faceDir > 0f && inputDir > 0f) || (faceDir < 0f && inputDir < 0f))  //角色朝向与输入方向一致
        {
            anim.SetTrigger("evadeFront"); //前跳闪避
        }
        else
        {
            anim.SetTrigger("evadeBack"); //后跳闪避
        }
        // This false lasts only until the next Update, when SetAnimation writes character.isAttack
        // back.
        anim.SetBool("isAttack", false); //不是攻击
    }

    public void PerfectDodge()
    {
        anim.SetTrigger("perfectDodge");
    }

    public void Appel()
    {
        anim.SetBool("isAttack", false); //不是攻击
        anim.SetTrigger("appel");
    }

    public void SlashAttack()
    {
        anim.SetTrigger("slash");
    }

    public void NormalSlashAttack()
    {
        anim.SetTrigger("heavyAttack");
    }

    public void HeavyAttack2()
    {
        anim.SetTrigger("heavyAttack2");
    }

    public void HeavyAttack3()
    {
        anim.SetTrigger("heavyAttack3");
    }

    public void StandAttack()
    {
        anim.SetTrigger("stand");
    }

    public void JabAttack()
    {
        anim.SetTrigger("jab");
    }

    public void InstantJabAttack()
    {
        anim.SetTrigger("instantJab");
    }

    public void InstantStandAttack()
    {
        anim.SetTrigger("instantStand");
    }

    public void DownKick_1()
    {
        anim.SetTrigger("downKick_1");
    }

    public void DownKick_2()
    {
        // Zeroes the body's velocity before the second down-kick trigger, which stops any motion
        // carried over.
        rb.velocity = Vector2.zero;
        anim.SetTrigger("downKick_2");
    }
    public void DownATK_1()
    {
        anim.SetTrigger("downATK_1");
    }

    public void SlashGuard1Attack()
    {
        anim.SetTrigger("slashGuard1");
    }

    public void SlashGuard2Attack()
    {
        anim.SetTrigger("slashGuard2");
    }

    public void StandGuard1Attack()
    {
        anim.SetTrigger("standGuard1");
    }

    public void StandGuard2Attack()
    {
        anim.SetTrigger("standGuard2");
    }

    public void JabGuard2Attack()
    {
        anim.SetTrigger("jabGuard2");
    }

    public void NormalAttack1()
    {
        anim.SetTrigger("normalAttack1");
    }

    public void NormalAttack2()
    {
        anim.SetTrigger("normalAttack2");
    }

    public void NormalAttack3()
    {
        anim.SetTrigger("normalAttack3");
    }

    public void NormalAttack4()
    {
        anim.SetTrigger("normalAttack4");
    }

    public void NormalAttack5()
    {
        anim.SetTrigger("normalAttack5");
    }

    public void FlowerFront()
    {
        anim.SetTrigger("flower");
    }

    public void Ding()
    {
        anim.SetTrigger("ding");
    }

    public void SolidStone()
    {
        anim.SetTrigger("solidStone");
    }

    public void PlayerDrink()
    {
        anim.SetTrigger("drink");
    }
}
