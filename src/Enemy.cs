/*
 * Drives a 2D boss enemy as a state machine: Update and FixedUpdate forward each frame to the
 * active BaseState. SwitchState runs the old state's OnExit before the new state's OnEnter. The
 * public flags isAttack, isHeavyAttack, isSpell, isEvade, isHurt and isPlayerAttack are shared
 * with the state classes. States set these flags on entry and read them to decide transitions,
 * while the damage, knock-out and animation-event handlers here change them from outside. Hit
 * handlers can also jump straight to the hurt state. Facing is held in localScale.x and copied
 * into faceDir every frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class Enemy : MonoBehaviour
{
    [HideInInspector] public Rigidbody2D rb;
    [HideInInspector] public Data data;
    [HideInInspector] public Animator anim;
    [HideInInspector] public PhysicsCheck physicsCheck;
    [HideInInspector] public BoxCollider2D boxColl;
    [HideInInspector] public EnemyAudio enemyAudio;
    private ForceManager forceManager;
    [Header("目标玩家")] public Transform target;
    public Character player;

    [Header("移动参数")] public float walkSpeed;
    public float runSpeed;
    public float currentSpeed;
    public int faceDir;

    [Header("受力")] public float hurtForce;
    public float evadeForce;
    public float appelForce;
    public float jumpForce;
    public int combo;
    Transform attacker;

    [Header("状态")] public bool front;
    public bool back;
    public bool isHurt;
    public bool isDead;
    public bool isAttack;
    public bool isHeavyAttack;
    public bool isFrozen;
    public bool isEvade;
    public bool isSpell;
    public bool isPlayerAttack;
    public bool trainingMode;

    [Header("检测")] public Vector2 centerOffset;
    public Vector2 checkSize;
    public float checkDistance;
    public LayerMask attackLayer;
    SolidStone solidStone;

    [Header("事件")] public UnityEvent<int, int> multiAttackEffect;
    public UnityEvent<int> cameraSizeChange;

    [Header("事件监听")] public VoidEvent cameraShakeEvent;

    /// <summary>
    /// Caches the sibling components once. It is virtual so a subclass can extend it, and every
    /// later method expects these components on the same GameObject.
    /// </summary>
    protected virtual void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        physicsCheck = GetComponent<PhysicsCheck>();
        data = GetComponent<Data>();
        boxColl = GetComponent<BoxCollider2D>();
        enemyAudio = GetComponent<EnemyAudio>();
        forceManager = GetComponent<ForceManager>();
        solidStone = GetComponent<SolidStone>();
    }

    /// <summary>
    /// Every enable starts in idleState. That field is never assigned in this class, so it must be
    /// set before the component is enabled, or this call has no state to enter.
    /// </summary>
    void OnEnable()
    {
        currentState = idleState;
        currentState.OnEnter(this);
    }

    void Update()
    {
        // Assumes localScale.x is exactly 1 or -1, as FlipTo and the damage handlers set it; any
        // other scale truncates to a wrong direction.
        faceDir = (int)transform.localScale.x;
        // Frozen comes from Data each frame. While frozen, a hurt flag does not clear the action
        // flags, so the current action's flags stay raised.
        isFrozen = data.isFrozen;
        if (!isFrozen)
        {
            // When hurt and not frozen, the four action flags are cleared every frame. The attack
            // state waits on isAttack and the spell state on isSpell, so both see their action as
            // ended.
            if (isHurt)
            {
                isSpell = false;
                isEvade = false;
                isAttack = false;
                isHeavyAttack = false;
            }
        }

        // State logic runs after the flags above are refreshed, so a state sees this frame's
        // isFrozen and the cleared action flags.
        currentState.LogicUpdate();
    }

    void FixedUpdate()
    {
        currentState.PhysicsUpdate();
    }

    void OnDisable()
    {
        currentState.OnExit();
    }


    /// <summary>
    /// Turns toward the target by setting localScale.x to 1 or -1. It does nothing when hurt, dead
    /// or given a null target. When both x positions are equal, neither branch runs and facing is
    /// unchanged.
    /// </summary>
    public void FlipTo(Transform target)
    {
        if (target != null && !isHurt && !isDead)
        {
            if (target.position.x > transform.position.x)
            {
                faceDir = 1;
                transform.localScale = new Vector3(1, 1, 1);
            }

            if (target.position.x < transform.position.x)
            {
                faceDir = -1;
                transform.localScale = new Vector3(-1, 1, 1);
            }
        }
    }

    /// <summary>
    /// A RaycastHit2D converts to true when it hit something, so this returns true whenever a ray
    /// cast left, with no distance limit or layer mask, meets any collider. The attack and combo
    /// states leave when it is false.
    /// </summary>
    public bool FoundPlayer()
    {
        return Physics2D.Raycast(transform.position, Vector2.left);
    }

    #region 状态相关的

    /// <summary>
    /// These are the states SwitchState picks from. None is assigned in this class, so each must be
    /// set before the enemy can switch to it.
    /// </summary>
    [HideInInspector] protected BaseState moveState;
    [HideInInspector] protected BaseState comboState;
    [HideInInspector] protected BaseState attackState;
    [HideInInspector] protected BaseState evadeState;
    [HideInInspector] protected BaseState runState;
    [HideInInspector] protected BaseState hurtState;
    [HideInInspector] protected BaseState idleState;
    [HideInInspector] protected BaseState parryState;
    [HideInInspector] protected BaseState spellState;

    /// <summary>
    /// The active state; OnEnable, Update, FixedUpdate, OnDisable and the hit handlers all call
    /// into it.
    /// </summary>
    BaseState currentState;

    #region 状态变化

    public void SwitchState(NPCstate state)
    {
        var newState = state switch
        {
            NPCstate.move => moveState,
            NPCstate.combo => comboState,
            NPCstate.attack => attackState,
            NPCstate.evade => evadeState,
            NPCstate.run => runState,
            NPCstate.hurt => hurtState,
            NPCstate.idle => idleState,
            NPCstate.parry => parryState,
            NPCstate.spell => spellState,
            _ => null,
        };

        // Exit runs before the swap, so the old state can clear shared flags and animator bools
        // before the new state's OnEnter sets its own.
        currentState.OnExit();
        currentState = newState;
        currentState.OnEnter(this);
    }

    #endregion

    #endregion

    #region 攻击效果

    /// <summary>
    /// Only records the attacker and turns to face it; equal x positions leave facing as it is.
    /// Unlike OnTakeDamage, it never changes state or applies force.
    /// </summary>
    public void OnTakeLightDamage(Transform attackTrans)
    {
        attacker = attackTrans;
        if (attackTrans.position.x - transform.position.x > 0)
        {
            transform.localScale = new Vector3(1, 1, 1);
        }

        if (attackTrans.position.x - transform.position.x < 0)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
    }

    public void OnTakeDamage(Transform attackTrans)
    {
        attacker = attackTrans;
        if (attackTrans.position.x - transform.position.x > 0)
        {
            transform.localScale = new Vector3(1, 1, 1);
        }

        if (attackTrans.position.x - transform.position.x < 0)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }

        // Heavy attacks and evades act as armour: after turning, velocity is zeroed and the hit
        // starts no hurt state.
        if (isHeavyAttack || isEvade)
        {
            rb.velocity = Vector2.zero;
            return;
        }

        if (!isFrozen)
        {
            if (player != null)
            {
                if (player.isHeavyAttack)
                {
                    cameraShakeEvent.HeavyAttackRaisedEvent();
                }
            }
            
            // A normal hit staggers only once Data's guard is used up (currentGuard <= 0). With
            // guard left and an attacker not tagged heavyAttack, the hit only turns the enemy.
            if (!attacker.CompareTag("heavyAttack") && data.currentGuard <= 0)
            {
                isHurt = true;
                multiAttackEffect.Invoke(99, 5);
                // Rebind returns the animator to its default state, so it comes before the hurt
                // trigger. The state is swapped by hand, in the same exit-then-enter order as
                // SwitchState.
                anim.Rebind();
                currentState.OnExit();
                currentState = hurtState;
                currentState.OnEnter(this);

                // Knockback is horizontal and away from the attacker. For example, an attacker at
                // x=3 and this enemy at x=5 give dir (1,0), so an impulse of hurtForce pushes
                // right.
                Vector2 dir = new Vector2(transform.position.x - attackTrans.position.x, 0).normalized;

                anim.SetTrigger("hurt");
                rb.AddForce(dir * hurtForce, ForceMode2D.Impulse);
            }
            else if (attacker.CompareTag("heavyAttack"))
            {
                Debug.Log("重伤判定成功");
                // A heavyAttack-tagged hit plays the heavy hurt animation whatever the guard, but
                // it neither sets isHurt nor changes state.
                anim.SetTrigger("heavyHurt");
            }
        }
    }

    /// <summary>
    /// Index 99 ends the player-attack window at once. Any other index opens it for 1.2 s of real
    /// time when ballCount is 2 or more, otherwise for 0.2 s. Overlapping calls each start their
    /// own timer, and the first timer to finish clears the flag.
    /// </summary>
    public void IsPlayerAttack(int index, int ballCount)
    {
        if (index == 99)
        {
            isPlayerAttack = false;
        }
        else
        {
            isPlayerAttack = true;
            if (ballCount >= 2)
            {
                StartCoroutine(WaitPlayerAttack(1.2f));
            }
            else
            {
                StartCoroutine(WaitPlayerAttack(0.2f));
            }
        }
    }

    IEnumerator WaitPlayerAttack(float waitAttackSec)
    {
        yield return new WaitForSecondsRealtime(waitAttackSec);
        isPlayerAttack = false;
    }

    #endregion

    #region 击倒效果

    /// <summary>
    /// A forced knock-down that ignores guard and the frozen state; only an active heavy attack
    /// blocks it.
    /// </summary>
    public void BeKnockOut()
    {
        if (isHeavyAttack)
        {
            return;
        }

        multiAttackEffect.Invoke(99, 5);
        anim.Rebind();
        isHurt = true;
        currentState.OnExit();
        currentState = hurtState;
        currentState.OnEnter(this);

        anim.SetTrigger("hurt");
    }

    /// <summary>
    /// Same as BeKnockOut, but it also ends the SolidStone change and clears the animator's
    /// isAttack bool before triggering hurt.
    /// </summary>
    public void BeReKnockOut()
    {
        if (isHeavyAttack)
        {
            return;
        }

        multiAttackEffect.Invoke(99, 5);
        anim.Rebind();
        isHurt = true;
        solidStone.EndChange();
        currentState.OnExit();
        currentState = hurtState;
        currentState.OnEnter(this);

        anim.SetBool("isAttack", false);
        anim.SetTrigger("hurt");
    }

    #endregion

    #region 死亡相关

    //死亡动画事件中
    public void OnDie()
    {
        // Death skips SwitchState: the current state only exits. The death clip then plays from
        // its start, and turning off rigidbody simulation stops the body moving and colliding.
        currentState.OnExit();

        anim.Rebind();
        anim.Play("death", 0, 0f);

        isDead = true;
        rb.simulated = false;
    }

    public void PlayerDie()
    {
        isDead = true;
    }

    public void DestroyAfterAnimation()
    {
        // Removes the whole enemy GameObject, not just this component.
        Destroy(gameObject);
    }

    #endregion

    // 动画事件
    public void AttackFinish()
    {
        // Clearing isAttack is what sends EnemyAttackState and EnemyParryState back to idle. It is
        // also one of the flags a combo step waits on.
        isAttack = false;
    }

    private void OnDrawGizmosSelected()
    {
        // Shows the check point in the editor: centerOffset plus checkDistance toward the facing
        // side, radius 1. For example, offset (0,2), distance 3 and scale.x -1 draw the sphere at
        // position + (-3,2).
        Gizmos.DrawWireSphere(
            transform.position + (Vector3)centerOffset + new Vector3(checkDistance * transform.localScale.x, 0), 1);
    }
}
