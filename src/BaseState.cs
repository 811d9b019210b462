/*
 * Abstract contract for an enemy state: entry with its Enemy, per-frame logic and physics updates,
 * and exit; subclasses share currentEnemy.
 */
using UnityEngine;

public abstract class BaseState
{
    protected Enemy currentEnemy;

    // 进入
    public abstract void OnEnter(Enemy enemy);
    // 执行
    public abstract void LogicUpdate();
    // 物理更新
    public abstract void   PhysicsUpdate();
    // 退出
    public abstract void OnExit();
}
