/*
 * Temporarily scales the damage of four Attack components by a multiplier taken from a count.
 * Start caches each component's original damage once. HandleAttackWithMultiplier then sets each
 * Damage to original × multiplier and starts a 3-second coroutine that restores the cached values,
 * replacing any restore that is still pending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerDamageMultiplier : MonoBehaviour
{
    [Header("多豆攻击判定")]
    public Attack normalSlashAttack;
    public Attack standAttack;
    public Attack jabAttack;
    public Attack downATK;

    [Header("原始伤害值")]
    private int originalDownATKDamage;
    private int originalStandDamage;
    private int originalJabDamage;
    private int originalNormalSlashDamage;

    private Coroutine currentDamageCoroutine;
    private bool isOriginalDamagesCached = false;

    private void Start()
    {
        CacheOriginalDamages();
    }

    private void CacheOriginalDamages()
    {
        // This guard stops the cache from later being overwritten with values that are already
        // multiplied.
        if (isOriginalDamagesCached) return;

        originalDownATKDamage = downATK.Damage;
        originalStandDamage = standAttack.Damage;
        originalJabDamage = jabAttack.Damage;
        originalNormalSlashDamage = normalSlashAttack.Damage;

        isOriginalDamagesCached = true;
    }

    private void ApplyDamageMultiplier(float multiplier)
    {
        // Scaling always starts from the cached originals, so calls do not compound: an original
        // of 10 with count 3 gives 30, and a later count of 4 gives 50, not 150.
        downATK.Damage = (int)(originalDownATKDamage * multiplier);
        standAttack.Damage = (int)(originalStandDamage * multiplier);
        jabAttack.Damage = (int)(originalJabDamage * multiplier);
        normalSlashAttack.Damage = (int)(originalNormalSlashDamage * multiplier);
    }

    private IEnumerator ResetDamageAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        downATK.Damage = originalDownATKDamage;
        standAttack.Damage = originalStandDamage;
        jabAttack.Damage = originalJabDamage;
        normalSlashAttack.Damage = originalNormalSlashDamage;
    }

    public void HandleAttackWithMultiplier(int ballCount)
    {
        // Stopping the old coroutine makes each call restart the full 3-second window, so an
        // earlier timer cannot restore the damage mid-buff.
        if (currentDamageCoroutine != null)
        {
            StopCoroutine(currentDamageCoroutine);
        }

        float multiplier = CalculateMultiplier(ballCount);
        ApplyDamageMultiplier(multiplier);

        //设置一定时间后重置伤害值
        currentDamageCoroutine = StartCoroutine(ResetDamageAfterDelay(3f));
    }

    private float CalculateMultiplier(int ballCount)
    {
        float multiplier;

        // Counts 2, 3 and 4 give multipliers 2, 3 and 5; any other count, including 0 or 1, gives
        // 1.
        switch (ballCount)
        {
            case 2: multiplier = 2f; break;
            case 3: multiplier = 3f; break;
            case 4: multiplier = 5f; break;
            default: multiplier = 1f; break;
        }

        return multiplier;
    }
}
