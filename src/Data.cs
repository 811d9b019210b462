/*
 * Holds an actor's health, guard, invulnerability, freeze and parry state, and runs their timers
 * in Update with unscaled time so the game's slow-motion does not stretch them. Hitboxes call
 * TakeDamage, which spends health and then, for non-light hits, guard. A guard break grants
 * invulnerability and refills guard shortly after. Parry and KnockOut lower Time.timeScale inside
 * coroutines and then restore it. Every change is broadcast through UnityEvents, and NewGame,
 * subscribed while the component is enabled, resets the values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Data : MonoBehaviour
{
    [Header("事件监听")]
    public VoidEvent newGameEvent;

    [Header("基本属性")]
    public float maxHealth;
    public float currentHealth;
    public float guard;
    public float currentGuard;

    [Header("受伤无敌")]
    //受击时多久触发无敌帧（本来0.3f）
    public float invulnerableDuration;
    /// <summary>
    /// A shorter window used after light-attack hits. Both windows count down in Update using real
    /// time.
    /// </summary>
    public float lightInvulnerableDuration;
    public float invulnerableCounter;
    public bool invulnerable;

    [Header("法术")]
    public float frozeDuration;
    public float frozeCounter;
    public bool isFrozen;
    [Header("格挡")]
    public bool isParry;
    /// <summary>
    /// Remaining parry window in real seconds, and TakeDamage ignores hits while it is at least
    /// 4.5. Example: with globelParryTime 5, hits are ignored for the first 0.5 s after a parry;
    /// with a value below 4.5 they never are.
    /// </summary>
    public float globelParryCounter;
    public float globelParryTime;

    [HideInInspector]
    public Animator anim;
    [HideInInspector]
    public Rigidbody2D rb;
    [HideInInspector]
    public AlphaController alphaController;

    public UnityEvent<Data> OnHealthChange;
    public UnityEvent OnKnockOut;
    // 冰冻监听效果，收到生成透明遮罩
    public UnityEvent<Transform> OnFrozen;
    //解除冰冻效果
    public UnityEvent BreakFrozen;

    public UnityEvent<bool> OnParry;

    public UnityEvent<Transform> OnPerfectDodge;
    //收到伤害
    public UnityEvent<Transform> OnTakeLightDamage;
    public UnityEvent<Transform> OnTakeDamage;
    public UnityEvent OnDie;


    private void Awake()
    {
        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        alphaController = GetComponent<AlphaController>();
    }
    private void OnEnable()
    {
        // Paired with the removal in OnDisable so a disabled actor is not reset. newGameEvent must
        // be assigned.
        newGameEvent.OnEventRaised += NewGame;
    }

    //新游戏开始时重置状态
    private void NewGame()
    {
        currentHealth = maxHealth;
        currentGuard = guard;
        frozeCounter = frozeDuration;

        OnHealthChange?.Invoke(this);
    }

    private void OnDisable()
    {
        newGameEvent.OnEventRaised -= NewGame;
    }
    private void Update()
    {
        if (invulnerable)
        {
            //减去真实时间间隔
            invulnerableCounter -= Time.unscaledDeltaTime;
            if (invulnerableCounter <= 0)
            {
                invulnerable = false;
            }
        }
        // While frozen, the body is pinned and any parry is cancelled and announced on every
        // frame. When the counter runs out, animation and physics resume, and BreakFrozen then
        // OnKnockOut fire.
        if (isFrozen)
        {
            rb.velocity = Vector3.zero;

            frozeCounter -= Time.unscaledDeltaTime;
            isParry = false;
            globelParryCounter = 0;
            OnParry.Invoke(isParry);
            if (frozeCounter <= 0)
            {
                isFrozen = false;
                anim.speed = 1;
                rb.isKinematic = false;
                BreakFrozen.Invoke();
                OnKnockOut.Invoke();
            }
        }

        if (isParry)
        {
            globelParryCounter -= Time.unscaledDeltaTime;
            if (globelParryCounter <= 0)
            {
                isParry = false;
                OnParry.Invoke(isParry);
            }
        }

    }

    //ad:如果是掉落坑中，立即死亡
    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.CompareTag("Outside"))
        {
            // This runs on every physics step that overlaps the Outside trigger, so OnDie and
            // OnHealthChange are raised once per step.
            OnDie.Invoke();
            currentHealth = 0;
            currentGuard = 0;
            OnHealthChange?.Invoke(this);
        }
    }

    public void Frozen()
    {
        // A freeze cast on an already frozen actor does not restart its counter.
        if (invulnerable || isFrozen)
            return;
        if (!isFrozen)
        {
            OnFrozen.Invoke(transform);
            isFrozen = true;
            frozeCounter = frozeDuration;
        }
        // Holds the current pose. Update or TakeDamage sets the speed back to 1.
        anim.speed = 0;
    }

    public void KnockOut()
    {
        rb.velocity = Vector2.zero;
        //击飞方向
        Vector2 dir = new Vector2(-1f * transform.localScale.x, 0).normalized;
        rb.AddForce(dir * 15f, ForceMode2D.Impulse);
        TriggerInvulnerable();


        StartCoroutine(KnockTimeScaleChange());
    }
    //击飞慢放时间
    IEnumerator KnockTimeScaleChange()
    {
        // Slows the game to a tenth for 0.5 real seconds, scaling fixedDeltaTime with it (0.002)
        // so physics steps keep pace with game time. Both values return to 1 and 0.02 before
        // OnKnockOut fires.
        Time.timeScale = 0.1f;
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
        yield return new WaitForSecondsRealtime(0.5f);
        Time.timeScale = 1.0f;
        Time.fixedDeltaTime = 0.02f;
        OnKnockOut?.Invoke();
    }

    public void Parry()
    {
        // A frozen actor cannot parry.
        if (isFrozen)
            return;
        TriggerInvulnerable();
        alphaController.canFade = true;
        CountManager.Instance.parryCount++;
        // The coroutine slows time; TriggerParryTime then opens the window and raises
        // OnParry(true).
        StartCoroutine(ParryTimeChange());
        TriggerParryTime();
    }



    public void ParryFinish()
    {
        Time.timeScale = 1.0f;
        Time.fixedDeltaTime = 0.02f;
        // Re-broadcasts isParry, which is still true here if the parry window outlasts the 0.3 s
        // slowdown.
        OnParry.Invoke(isParry);
    }
    //格挡抖动
    IEnumerator ParryTimeChange()
    {
        Time.timeScale = 0.2f;
        // 0.04 × 0.2 gives a fixed step of 0.008, held for 0.3 real seconds.
        Time.fixedDeltaTime = 0.04f * Time.timeScale;
        yield return new WaitForSecondsRealtime(0.3f);

        ParryFinish();
    }

    public void PerfectDodge()
    {
        OnPerfectDodge.Invoke(transform);
    }

    public void Heal(float healValue)
    {
        // Example: maxHealth 100, currentHealth 90, heal 25 gives 100. At full health nothing
        // changes and no event fires.
        if (currentHealth < maxHealth)
        {
            if (currentHealth + healValue >= maxHealth)
            {
                currentHealth = maxHealth;
            }
            else currentHealth += healValue;

            OnHealthChange?.Invoke(this);
        }
    }

    public void TakeDamage(Attack attacker)
    {
        if (invulnerable || globelParryCounter >= 4.5f)
            return;

        // Health must stay strictly above zero to survive. Example: 30 health against 30 damage
        // goes to the death branch.
        if (currentHealth - attacker.Damage > 0)
        {
            CountManager.Instance.cumulativeHarm += attacker.Damage;
            // A hit of 20 or more breaks an active freeze.
            if (attacker.Damage >= 20 && isFrozen)
            {
                anim.speed = 1;
                isFrozen = false;
                frozeCounter = 0;
                BreakFrozen.Invoke();
            }
            currentHealth -= attacker.Damage;
            // Any hit that lands cancels the parry state.
            isParry = false;
            OnParry.Invoke(isParry);
            globelParryCounter = 0;

            // Hits from lightAttack-tagged hitboxes skip guard entirely and use the short
            // invulnerability.
            if (attacker.CompareTag("lightAttack"))
            {
                OnTakeLightDamage.Invoke(attacker.transform);
                TriggerLightInvulnerable();
            }
            else
            {
                // Example: guard 50, currentGuard 30, damage 30. Since 30 - 30 is not above 0,
                // guard breaks to 0, invulnerability starts, and guard refills to 50 shortly
                // after.
                if (currentGuard - attacker.Damage > 0)
                {
                    currentGuard -= attacker.Damage;
                    OnTakeDamage.Invoke(attacker.transform);
                }
                else
                {
                    currentGuard = 0;
                    //触发无敌帧
                    TriggerInvulnerable();
                    OnTakeDamage.Invoke(attacker.transform);
                    StartCoroutine(ReviveGuardValue());
                }
            }

        }
        else
        {
            // Only the health actually remaining is counted, truncated to an int.
            CountManager.Instance.cumulativeHarm += (int)currentHealth;
            anim.speed = 1;
            isFrozen = false;
            frozeCounter = 0;
            currentHealth = 0;
            currentGuard = 0;
            OnDie?.Invoke();
        }

        OnHealthChange?.Invoke(this);

    }

    IEnumerator ReviveGuardValue()
    {
        // Unlike the other timers, this wait uses scaled time, so it lasts longer while
        // Time.timeScale is lowered.
        yield return new WaitForSeconds(0.3f);
        currentGuard = guard;
    }

    private void TriggerInvulnerable()
    {
        // Does not extend a running window; an active invulnerability keeps its remaining time.
        if (!invulnerable)
        {
            invulnerableCounter = invulnerableDuration;
            invulnerable = true;
        }
    }

    private void TriggerLightInvulnerable()
    {
        if (!invulnerable)
        {
            invulnerableCounter = lightInvulnerableDuration;
            invulnerable = true;
        }
    }

    private void TriggerParryTime()
    {
        // A parry always restarts the window from its full length.
        globelParryCounter = globelParryTime;
        isParry = true;
        OnParry.Invoke(isParry);
    }
}
