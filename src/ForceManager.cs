/*
 * Moves a 2D body horizontally toward or away from the Transform in targetPos. Each frame, Update
 * refreshes two signs that the other methods read: dir points toward the target and FMFaceDir
 * follows the x scale. The Impulse methods either slide the transform over a short coroutine or
 * fall back to a forward impulse. The X...Force methods add impulses whose size ApplyForce picks
 * from force1 to force4, in some cases by distance band. StartConstantVelocity sets a flag that
 * makes FixedUpdate drive the x velocity until StopConstantVelocity or StopForce clears it.
 */
using System.Collections;
using UnityEngine;

public class ForceManager : MonoBehaviour
{
    /// <summary>
    /// duration1 is the slide time for ImpulseMove and the jab, and duration2 is the slide time for
    /// ImpulseMove2. constantSpace is both the distance above which ImpulseMove slides instead of
    /// pushing and the gap MoveToTarget leaves in front of the target.
    /// </summary>
    protected float duration1 = 0.1f;
    protected float duration2 = 0.5f;
    protected float constantSpace = 20f; // 玩家与boss保持的距离

    [Header("自己的位置")]
    protected int dir;       // 自己向着目标移动的方向
    /// <summary>
    /// Callers set startPosition just before starting a coroutine, and the coroutine slides from
    /// it, so it must be assigned first. Starting a second slide overwrites the start and target of
    /// one still running.
    /// </summary>
    protected Vector3 startPosition;   // 移动起始位置
    protected Vector3 targetPosition;  // 移动目标位置

    [Header("目标的位置")]
    public Transform targetPos; // 目标的位置信息，用来判断自己的移动方向

    protected Rigidbody2D rb;           // 自己的刚体
    /// <summary>
    /// Both slide coroutines read data.isFrozen every frame to stop early.
    /// </summary>
    protected Data data;
    protected int FMFaceDir;            // 自己面朝的方向

    /// <summary>
    /// 一直保持冲刺
    /// </summary>
    public bool isConsistentForce;
    /// <summary>
    /// 持续保证冲刺力
    /// </summary>
    public bool isConsistentForceForLarge;

    [Header("各种类型的力大小")]
    public float force1;
    public float force2;
    public float force3;
    public float force4;

    // 匀速移动相关变量
    public bool isConstantVelocity = false;
    public float constantVelocitySpeed = 100f; // 匀速移动的速度

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        data = GetComponent<Data>();
    }

    private void Update()
    {
        if (targetPos == null) return;
        // A zero x difference counts as -1. With no target, Update returns before this line, so
        // dir and FMFaceDir keep their last values.
        dir = (targetPos.position.x - transform.position.x) > 0 ? 1 : -1;
        // A zero x scale also gives -1.
        FMFaceDir = transform.localScale.x > 0 ? 1 : -1;
    }

    private void FixedUpdate()
    {
        // 处理匀速移动
        if (isConstantVelocity)
        {
            // FMFaceDir is read on every physics step, so flipping the x scale in the middle of
            // the move reverses the velocity. The y velocity is kept, so gravity still acts.
            rb.velocity = new Vector2(constantVelocitySpeed * FMFaceDir, rb.velocity.y);
        }
    }

/// <summary>
/// 计算与目标的距离绝对值
/// </summary>
/// <returns></returns>
protected float CalculateDistance()
    {
        if (targetPos != null)
        {
            // Only the horizontal gap counts. A missing target gives 0, which puts every caller in
            // its nearest band and keeps ImpulseMove off the slide branch, the only path that
            // reads targetPos.position.
            return Mathf.Abs((targetPos.position.x - transform.position.x));
        }
        else
        {
            return 0;
        }
    }

    /*----------瞬时冲力----------*/
    /// <summary>
    /// 瞬时冲力(曲线移动)
    /// </summary>
    protected void ImpulseMove()
    {
        // For example, a gap of 35 is more than 20, so the body slides; a gap of 12 gets a force2
        // impulse in the facing direction instead.
        if (CalculateDistance() > constantSpace)
        {
            startPosition = transform.position;
            StartCoroutine(MoveToTarget(dir, duration1));
        }
        else
        {
            XFrontForce2();
        }
    }

    /// <summary>
    /// 瞬时冲力，因为踢击技能有问题，所以把普攻五的运动方式独立出来了
    /// </summary>
    protected void ImpulseMove2()
    {
        // 通过自身的x轴与targetPos的x轴距离，判断运动方向
        if (CalculateDistance() > constantSpace)
        {
            startPosition = transform.position;
            // This is the same choice as ImpulseMove, but the slide lasts 0.5 s instead of 0.1 s.
            StartCoroutine(MoveToTarget(dir, duration2));
        }
        else
        {
            XFrontForce2();
        }
    }

    /// <summary>
    /// 瞬时冲力
    /// </summary>
    protected void ImpulseMove3_jab(int distance)
    {
        startPosition = transform.position;
        // The jab ignores the target and moves distance units along the current facing.
        StartCoroutine(MoveToTarget_jab(distance, duration1));
    }


    /// <summary>
    /// 移动的伸出过程
    /// </summary>
    /// <param name="distance"></param>
    /// <param name="duration"></param>
    /// <returns></returns>
    IEnumerator MoveToTarget_jab(int distance, float duration)
    {
        // 计算目标位置（比如朝右移动2单位）的
        targetPosition = new Vector3(transform.position.x + distance * FMFaceDir, transform.position.y, transform.position.z);

        // 移动协程
        float timer = 0f;
        // With the body at x 10 facing left (FMFaceDir -1) and distance 3, the target is x 7. Each
        // frame the body is placed timer/duration of the way from the stored startPosition.
        while (timer < duration)
        {
            // 使用Lerp进行插值，保证数值稳定
            transform.position = Vector3.Lerp(startPosition, targetPosition, timer / duration);
            timer += Time.deltaTime;

            // A freeze ends the coroutine at once and leaves the body where this frame's step put
            // it.
            if (data.isFrozen)
            {
                yield break;
            }
            yield return null; // 等待下一帧
        }
    }

/// <summary>
/// 带距离的冲力
/// </summary>
/// <param name="direction"></param>
/// <param name="duration"></param>
/// <returns></returns>
IEnumerator MoveToTarget(int direction, float duration)
    {

        // Moving right while facing right stops 20 short of the target (target x 100 gives 80),
        // and the mirror case is the same. Otherwise the body moves 20 in the facing direction.
        // y and z stay where the move starts.
        targetPosition = startPosition;
        // targetPos.position is read once here, so the slide does not follow a target that moves
        // during it. direction is the dir value from when the caller started the move.
        if (direction == 1 && FMFaceDir == 1) targetPosition.x = targetPos.position.x - constantSpace;
        else if (direction == -1 && FMFaceDir == -1) targetPosition.x = targetPos.position.x + constantSpace;
        else targetPosition.x = targetPosition.x + constantSpace * FMFaceDir;

        // 移动协程
        float timer = 0f;
        // Position is written directly each frame, apart from the rigidbody's velocity. The timer
        // uses scaled Time.deltaTime, so it does not advance while the time scale is 0.
        while (timer < duration)
        {
            // 使用Lerp进行插值，保证数值稳定
            transform.position = Vector3.Lerp(startPosition, targetPosition, timer / duration);
            timer += Time.deltaTime;

            // A freeze here also stops the slide partway.
            if (data.isFrozen)
            {
                yield break;
            }
            yield return null; // 等待下一帧
        }
    }

    /*----------恒定朝向移动----------*/

    /// <summary>
    /// 判断方向和距离并返回力
    /// </summary>
    /// <param name="direction"></param>
    /// <param name="forceType"></param>
    /// <returns></returns>
    public Vector2 ApplyForce(int direction, int forceType)
    {
        // Without a target the result is zero, so every X...Force method, the backward ones
        // included, pushes nothing.
        if (targetPos != null)
        {
            // This logs on every call, including each impulse method.
            Debug.Log("ApplyForce");
            // direction is the sign (-1 or 1). forceType picks force1 to force4. Any other pair,
            // including forceType 0, gives a zero vector.
            switch (direction)
            {
                case -1:
                    switch (forceType)
                    {
                        case 1: return new Vector2(-force1, 0);
                        case 2: return new Vector2(-force2, 0);
                        case 3: return new Vector2(-force3, 0);
                        case 4: return new Vector2(-force4, 0);
                    }
                    break;
                case 1:
                    switch (forceType)
                    {
                        case 1: return new Vector2(force1, 0);
                        case 2: return new Vector2(force2, 0);
                        case 3: return new Vector2(force3, 0);
                        case 4: return new Vector2(force4, 0);
                    }
                    break;
            }
            return new Vector2(0, 0); // 无力的情况
        }
        else
        {
            return new Vector2(0, 0);
        }
    }


    /// <summary>
    /// The bands are: up to 20 gives zero, up to 80 gives force2, up to 120 gives force3, and
    /// anything farther gives force4. For example, 100 gives force3 and 150 gives force4. The
    /// distance is measured again in each condition.
    /// </summary>
    public Vector2 DistanceForce4()
    {
        // 当距离<=20时
        if (CalculateDistance() <= 20)
        {
            return ApplyForce(FMFaceDir, 0);
        }
        // 当距离<=80时
        else if (CalculateDistance() <= 80)
        {
            Debug.Log("40-80");
            return ApplyForce(FMFaceDir, 2);
        }
        // 当距离<=120时
        else if (CalculateDistance() <= 120)
        {
            Debug.Log("80-120");
            return ApplyForce(FMFaceDir, 3);
        }
        // 当距离>120时
        else
        {
            return ApplyForce(FMFaceDir, 4);
        }
    }

    /// <summary>
    /// Up to 50 gives no push; farther gives force3.
    /// </summary>
    public Vector2 DistanceForce3()
    {
        // 当距离<=50时
        if (CalculateDistance() <= 50)
        {
            return ApplyForce(FMFaceDir, 0);
        }
        else
        {
            return ApplyForce(FMFaceDir, 3);
        }
    }

    // 朝着敌人方向应用指定距离的结束力，距离小时就会自动运动到敌人身旁
    public Vector2 DistanceForce2()
    {
        // 当距离<=20时
        if (CalculateDistance() <= 20)
        {
            return ApplyForce(FMFaceDir, 0);
        }
        else
        {
            return ApplyForce(FMFaceDir, 2);
        }
    }

    /// <summary>
    /// 最终普攻
    /// </summary>
    /// <returns></returns>
    public Vector2 FinalNormalAttackForce2()
    {
        // For example, a gap of 30 gives force1 and a gap of 60 gives force3.
        if (CalculateDistance() <= 40f)
        {
            return ApplyForce(FMFaceDir, 1);
        }
        else
        {
            return ApplyForce(FMFaceDir, 3);
        }
    }

    #region 根据朝向的前后向推动/移动方式
    /// <summary>
    /// 向后应用力1
    /// </summary>
    public void XBackForce1()
    {
        // When facing right (FMFaceDir 1) the direction passed is -1, giving (-force1, 0), which
        // pushes opposite to the facing. An impulse changes the velocity at once, scaled by mass.
        rb.AddForce(ApplyForce(-FMFaceDir, 1), ForceMode2D.Impulse);
    }

    /// <summary>
    /// 向后应用力2
    /// </summary>
    public void XBackForce2()
    {
        rb.AddForce(ApplyForce(-FMFaceDir, 2), ForceMode2D.Impulse);
        Debug.Log("敌人重击后退");
    }

    /// <summary>
    /// 向后应用力3
    /// </summary>
    public void XBackForce3()
    {
        rb.AddForce(ApplyForce(-FMFaceDir, 3), ForceMode2D.Impulse);
    }

    /// <summary>
    /// 向后应用力4
    /// </summary>
    public void XBackForce4()
    {
        rb.AddForce(ApplyForce(-FMFaceDir, 4), ForceMode2D.Impulse);
    }

    // 朝着人物向前方应用指定距离的结束力
    public void XFrontDistanceForce4()
    {
        // The distance methods push along FMFaceDir, not dir, so a body facing away from the
        // target is pushed away from it.
        rb.AddForce(DistanceForce4(), ForceMode2D.Impulse);
    }
    public void XFrontDistanceForce3()
    {
        rb.AddForce(DistanceForce3(), ForceMode2D.Impulse);
    }

    // 朝着人物向前方应用指定距离的结束力
    public void XFrontDistanceForce2()
    {
        rb.AddForce(DistanceForce2(), ForceMode2D.Impulse);
    }

    public void XFrontFinalNormalAttackForce2()
    {
        rb.AddForce(FinalNormalAttackForce2(), ForceMode2D.Impulse);
    }

    /// <summary>
    /// 向前应用力1
    /// </summary>
    public void XFrontForce1()
    {
        // The forward methods use the facing sign, not the direction to the target.
        rb.AddForce(ApplyForce(FMFaceDir, 1), ForceMode2D.Impulse);
    }

    /// <summary>
    /// 向前应用力2
    /// </summary>
    public void XFrontForce2()
    {
        rb.AddForce(ApplyForce(FMFaceDir, 2), ForceMode2D.Impulse);
    }

    /// <summary>
    /// 向前应用力3
    /// </summary>
    public void XFrontForce3()
    {
        rb.AddForce(ApplyForce(FMFaceDir, 3), ForceMode2D.Impulse);
    }

    /// <summary>
    /// 向前应用力4
    /// </summary>
    public void XFrontForce4()
    {
        rb.AddForce(ApplyForce(FMFaceDir, 4), ForceMode2D.Impulse);
    }

    #endregion

    #region 持续匀速移动相关方法
    /// <summary>
    /// 开始匀速移动 - 完全由这个方法控制运动，不受通用运动逻辑影响
    /// </summary>
    public void StartConstantVelocity(float speed = 10f)
    {
        // The sign of speed is dropped, so -25 becomes 25. Direction comes only from FMFaceDir in
        // FixedUpdate.
        constantVelocitySpeed = Mathf.Abs(speed);
        isConstantVelocity = true;
        Debug.Log($"开始匀速移动，速度: {constantVelocitySpeed}");
    }

    /// <summary>
    /// 停止匀速移动
    /// </summary>
    public void StopConstantVelocity()
    {
        // The flag is cleared first so the next FixedUpdate does not overwrite the stopped x
        // velocity.
        isConstantVelocity = false;
        // 停止移动，只设置X轴速度为0，保持Y轴速度（重力效果）
        rb.velocity = new Vector2(0, rb.velocity.y);
        Debug.Log("停止匀速移动");
    }
    #endregion

    #region 持续向前移动
    /// <summary>
    /// 一直保持冲刺力（使用匀速方式）
    /// </summary>
    public void ConsistentFrontForce()
    {
        // 持续向目标移动
        if (CalculateDistance() >= 30)
        {
            // The move starts only while the gap is at least 30, and a missing target gives 0, so
            // it never starts then. Once running, it is not stopped here as the gap closes; that
            // needs StopConstantVelocity or StopForce.
            StartConstantVelocity(25f);
        }
    }

    /// <summary>
    /// 持续保证冲刺力（使用匀速方式）- 用于LongHuoBossAI的普通攻击过程中移动
    /// </summary>
    public void ConsistentFrontForceForLarge()
    {
        // This starts regardless of the distance or whether a target is set.
        StartConstantVelocity(25f);
    }
    #endregion

    #region 停止移动
    /// <summary>
    /// 终止冲刺力
    /// </summary>
    public void StopForce()
    {
        isConsistentForce = false;
        isConsistentForceForLarge = false;       // 也终止大范围移动（用于LongHuoBossAI）
        isConstantVelocity = false;      // 停止匀速移动
        // Unlike StopConstantVelocity, this also zeroes the y velocity.
        rb.velocity = Vector2.zero;
    }
    #endregion

    // 向上力
    public void YUpForce()
    {
    }
}
