/*
 * Keeps a row of skill balls on a UI canvas and resolves hits on them. Start picks a prefab set,
 * sizes the slots from the canvas scale, and starts a loop that adds up to three random balls
 * every spawnInterval, up to ten in total, and tweens every ball to its slot. Check takes a
 * 1-based position. A parry removes only that ball and may start or finish a combo on character. A
 * normal hit removes that ball together with up to three touching balls of the same tag. Removals
 * report through returnEvent, and the remaining balls slide into the gaps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class Spawner : MonoBehaviour
{
    [Header("技能球")]
    public ChosenBallPrefab chosenBallPrefab;
    public GameObject[] currentChildPrefab;
    public GameObject[] childPrefabs1;
    public GameObject[] childPrefabs2;
    public GameObject[] childPrefabs3;
    public GameObject[] childPrefabs4;

    [Header("相关参数")]
    public Character character;
    /// <summary>
    /// Raised by each light parry; set back to 0 by a heavy parry, a normal hit, or a
    /// WaitClearCombo timer.
    /// </summary>
    public int combo;
    public float spawnInterval;

    [Header("UI Settings")]
    public Transform spawnPoint;
    /// <summary>
    /// At most ten balls are kept, up to three are added per cycle, and each slot is 140 canvas
    /// pixels wide before scaling.
    /// </summary>
    private int maxChildren = 10;
    private int batchCount = 3;
    private float pixelSpacing = 140f;
    private Vector3 currentSpacing;
    private float moveDuration = 0.3f;

    /// <summary>
    /// Queue order: index 0 sits at spawnPoint and index i sits i slots along x; the num passed to
    /// Check is this index plus one.
    /// </summary>
    private List<GameObject> spawnedChildren = new List<GameObject>();

    /// <summary>
    /// returnEvent receives a ball code from 1 to 10 chosen by TriggerEvent, plus a ball count.
    /// </summary>
    [Header("事件监听")]
    public UnityEvent<int,int> returnEvent;
    /// <summary>
    /// GetBallPrefab is called before currentPrefab is read, and the spacing is computed before the
    /// coroutine starts, because the coroutine positions the first batch before its first yield.
    /// </summary>
    void Start()
    {
        chosenBallPrefab.GetBallPrefab();
        GetNewPrefabSpawner(chosenBallPrefab.currentPrefab);
        CalculateRealSpacing();
        StartCoroutine(SpawnBatchCoroutine());
    }
    private void GetNewPrefabSpawner(Prefab prefab)
    {
        GameObject[] ChildrenPrefab = null;
        switch (prefab)
        {
            case Prefab.prefab1:
                ChildrenPrefab = childPrefabs1; break;
            case Prefab.prefab2:
                ChildrenPrefab = childPrefabs2; break;
            case Prefab.prefab3:
                ChildrenPrefab = childPrefabs3; break;
            case Prefab.prefab4:
                ChildrenPrefab = childPrefabs4; break;
            default:break;
        }
        currentChildPrefab = ChildrenPrefab;
    }
 
    void CalculateRealSpacing()
    {
        float canvasScaleFactor = GetComponentInParent<Canvas>().scaleFactor;
        // Only x is set, so the balls line up horizontally; with a scaleFactor of 1.5, the slots
        // are 210 apart.
        currentSpacing.x = pixelSpacing * canvasScaleFactor;
    }

    void Update()
    {
    }

    IEnumerator SpawnBatchCoroutine()
    {
        while (true)
        {
            for (int i = 0; i < batchCount; i++)
            {
                if (spawnedChildren.Count >= maxChildren)
                {
                                      
                    // This break ends only the current batch; the loop still repositions and
                    // waits, and it refills once Check frees space.
                    break;
                }
                int randomIndex = Random.Range(0, currentChildPrefab.Length);
                GameObject newChild = Instantiate(
                    currentChildPrefab[randomIndex],
                    spawnPoint.position,
                    spawnPoint.rotation,
                    transform
                );

                spawnedChildren.Add(newChild);
            }

           
            UpdateQueuePositions();

            yield return new WaitForSeconds(spawnInterval);
        }
    }

    void UpdateQueuePositions()
    {
        for (int i = 0; i < spawnedChildren.Count; i++)
        {
            if (spawnedChildren[i] != null)
            {
                // Example: i = 3 with 210 spacing targets 630 to the right of spawnPoint; a null
                // entry is skipped but still holds its slot.
                Vector3 targetPos = spawnPoint.position + i * currentSpacing;

                // Every call starts a new 0.3-second move for each ball, so balls slide left after
                // removals.
                spawnedChildren[i].transform.DOMove(targetPos, moveDuration);
            }
        }
    }

    public void Check(int num, bool isParry)
    {
        // 输入验证：检查编号是否在有效范围内
        int index = num - 1;
        // Example: num 1 checks index 0; num 0, or a num past the current count, does nothing.
        if (index < 0 || index >= spawnedChildren.Count)
        {
            return;
        }

        // 安全访问：确保GameObject存在
        if (spawnedChildren[index] == null)
        {
            return;
        }

        // 存储原始tag（避免后续修改影响匹配判断）
        string originalTag = spawnedChildren[index].tag;

        // 初始化BFS相关变量
        HashSet<int> toDestroy = new HashSet<int>();
        Queue<int> queue = new Queue<int>();
        queue.Enqueue(index);
        toDestroy.Add(index);

        // A parry affects only the hit ball: originalTag may be swapped for a guard tag, and
        // character starts or confirms a combo.
        if (isParry)
        {
            #region 处理弹反能力
            // 处理轻攻击派生重攻击的情况
            if (character.canCombo && !character.isAttack || character.canCombo && character.isLightAttack)
            {
                // The condition groups as (canCombo and not attacking) or (canCombo and light
                // attack); with canCombo false, neither branch runs and the ball's own tag is
                // reported.
                switch (spawnedChildren[index].tag)
                {
                    case "slash":
                        originalTag = "slashGuard1";
                        character.BeginFirstCombo(1);
                        combo++;                    
                        break;
                    case "stand":
                        originalTag = "standGuard1";
                        character.BeginFirstCombo(2);
                        combo++;
                        break;
                    case "jab":
                        originalTag = "jabGuard2";
                        character.BeginFirstCombo(3);
                        combo++;
                        break;
                    default:
                        break;
                }

                // Each light parry starts its own one-second timer, which zeroes combo regardless
                // of any parries made after it.
                StartCoroutine(WaitClearCombo());
                
            }
            // 处理重攻击的情况
            else if (character.canCombo && !character.isLightAttack && character.isAttack)
            {
                // A non-light attack in progress confirms the combo and zeroes the counter.
                Debug.Log("斩棍");
                switch (spawnedChildren[index].tag)
                {
                    case "slash":
                        originalTag = "slashGuard2";
                        character.ComfirmCombo(1);
                        combo = 0;
                        break;
                    case "stand":
                        originalTag = "standGuard2";
                        character.ComfirmCombo(2);
                        combo = 0;
                        break;
                    case "jab":
                        originalTag = "jabGuard2";
                        character.ComfirmCombo(3);
                        combo = 0;
                        break;
                    default:
                        break;
                }
            }
            #endregion

            // 触发事件，然后摧毁目标物体
            TriggerEvent(originalTag, 1);

            // After the event above, which is sent with a count of 1, only the hit ball is removed
            // before the row is repositioned.
            if (index < spawnedChildren.Count && spawnedChildren[index] != null)
            {
                Destroy(spawnedChildren[index]);
                spawnedChildren.RemoveAt(index);
            }
            UpdateQueuePositions();
            return;
        }
       
      
        // A normal hit always breaks the combo.
        combo = 0;
        #region BFS遍历查找连续相同tag物体

        // The search stops at four balls: the first step can add both neighbours, and each later
        // step adds at most one outward, so no more than four are gathered.
        while (queue.Count > 0 && toDestroy.Count < 4)
        {
            int currentIndex = queue.Dequeue();

            // 检查左相邻
            int leftIndex = currentIndex - 1;
            if (IsValidIndex(leftIndex) && !toDestroy.Contains(leftIndex))
            {
                // IsValidIndex rejects null entries, so a destroyed ball breaks a chain of
                // matching tags.
                if (spawnedChildren[leftIndex].tag == originalTag)
                {
                    toDestroy.Add(leftIndex);
                    queue.Enqueue(leftIndex);
                }
            }

            // 检查右相邻
            int rightIndex = currentIndex + 1;
            if (IsValidIndex(rightIndex) && !toDestroy.Contains(rightIndex))
            {
                if (spawnedChildren[rightIndex].tag == originalTag)
                {
                    toDestroy.Add(rightIndex);
                    queue.Enqueue(rightIndex);
                }
            }
        }
        #endregion

        #region 批量摧毁物体并触发事件

        // 将HashSet转换为List并按索引降序排序，便于后续批量移除
        List<int> indicesToRemove = new List<int>(toDestroy);
        // Descending order keeps the pending indices valid; for {2, 3, 4}, RemoveAt runs on 4,
        // then 3, then 2.
        indicesToRemove.Sort((a, b) => b.CompareTo(a));

        // 批量摧毁并触发事件
        foreach (int idx in indicesToRemove)
        {
            if (idx < spawnedChildren.Count && spawnedChildren[idx] != null)
            {
                Destroy(spawnedChildren[idx]);
                // Destroy takes effect at the end of the frame, so the tag can still be read;
                // three matching jab balls send returnEvent(3, 3) three times.
                TriggerEvent(spawnedChildren[idx].tag, indicesToRemove.Count);
            }
        }

        // 批量移除已摧毁的物体引用
        foreach (int idx in indicesToRemove)
        {
            if (idx < spawnedChildren.Count)
            {
                spawnedChildren.RemoveAt(idx);
            }
        }
        // Adds the group size, from 1 to 4, to CountManager's ballCount.
        CountManager.Instance.ballCount += indicesToRemove.Count;
        // 更新队列位置
        UpdateQueuePositions();
        #endregion

    }
    IEnumerator WaitClearCombo()
    {
        // A realtime wait, so the one second passes even when Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(1f);
        Debug.Log("清空combo");
        combo = 0;
    }

    /// <summary>
    /// 检查索引是否有效
    /// </summary>
    bool IsValidIndex(int index)
    {
        return index >= 0 && index < spawnedChildren.Count && spawnedChildren[index] != null;
    }

    /// <summary>
    /// 根据标签触发不同事件
    /// </summary>
    void TriggerEvent(string tag, int ballCount)
    {
        // Plain tags map to codes 1 to 5 and guard tags to codes 6 to 10; any other tag sends
        // nothing.
        switch (tag)
        {
            case "slash":
                returnEvent.Invoke(1, ballCount);
                break;
            case "stand":
                returnEvent.Invoke(2, ballCount);
                break;
            case "jab":
                returnEvent.Invoke(3, ballCount);
                break;
            case "ding":
                returnEvent.Invoke(4, ballCount);
                break;
            case "solidStone":
                returnEvent.Invoke(5, ballCount);
                break;

            case "slashGuard1":
                returnEvent.Invoke(6, ballCount);
                break;
            case "slashGuard2":
                returnEvent.Invoke(7, ballCount);
                break;
            case "standGuard1":
                returnEvent.Invoke(8, ballCount);
                break;
            case "standGuard2":
                returnEvent.Invoke(9, ballCount);
                break;
            case "jabGuard2":
                returnEvent.Invoke(10, ballCount);
                break;

            default:
                break;
        }
    }
}
