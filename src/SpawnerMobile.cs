/*
 * Keeps a row of skill-ball objects and resolves hits on it. Start picks one of four prefab sets
 * from ChosenBallPrefab and scales the slot spacing by the canvas. It then loops forever, adding
 * up to three random balls per spawnInterval, capped at eight, and tweening each one to spawnPoint
 * plus its index times the spacing. Check(num, isParry) acts on the ball in slot num: a parry
 * removes just that ball and, depending on the character's combo flags, turns its tag into a guard
 * tag and calls the character's combo methods. A non-parry hit removes a run of up to four
 * neighbouring balls with the same tag. Every removal reports through returnEvent and slides the
 * remaining balls forward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using DG.Tweening;

public class SpawnerMobile : MonoBehaviour
{
    [Header("技能球")]
    public ChosenBallPrefab chosenBallPrefab;
    /// <summary>
    /// Set once in Start to one of the four childPrefabs arrays; every spawn draws a random element
    /// from it.
    /// </summary>
    public GameObject[] currentChildPrefab;
    public GameObject[] childPrefabs1;
    public GameObject[] childPrefabs2;
    public GameObject[] childPrefabs3;
    public GameObject[] childPrefabs4;

    [Header("相关参数")]
    public Character character;  // 对应角色脚本实现
    /// <summary>
    /// Rises with each first-stage parry and drops to 0 on a second-stage parry, on any non-parry
    /// hit and one real-time second after a first-stage parry.
    /// </summary>
    public int combo=0; //棍反连击数

    private int maxChildren = 8;
    private int batchCount = 3;
    public float spawnInterval;

    [Header("UI Settings")]
    public Transform spawnPoint;  // 生成点（UI容器）
    /// <summary>
    /// Negative, so each later ball sits further toward negative x from spawnPoint.
    /// </summary>
    private float pixelSpacing = -140;
    private float moveDuration = 0.3f;
    /// <summary>
    /// List order is slot order: element i is the ball Check addresses with num = i + 1, and its
    /// index sets its position.
    /// </summary>
    private List<GameObject> spawnedChildren = new List<GameObject>();
    private Vector3 currentSpacing;

    [Header("事件监听")]
    public UnityEvent<int,int> returnEvent;

    void Start()
    {
        chosenBallPrefab.GetBallPrefab();
        // Runs after GetBallPrefab so the set is chosen from the freshly read currentPrefab, and
        // spacing is computed before the first batch is placed.
        GetNewPrefabSpawner(chosenBallPrefab.currentPrefab);
        CalculateRealSpacing();
        StartCoroutine(SpawnBatchCoroutine());
    }

    private void GetNewPrefabSpawner(Prefab prefab)
    {
        switch (prefab)
        {
            case Prefab.prefab1:
                currentChildPrefab = childPrefabs1;
                break;
            case Prefab.prefab2:
               currentChildPrefab = childPrefabs2;
                break;
            case Prefab.prefab3:
                currentChildPrefab = childPrefabs3;
                break;
            case Prefab.prefab4:
                currentChildPrefab = childPrefabs4;
                break;
            default:
                currentChildPrefab = null;
                break;
        }
    }
    void CalculateRealSpacing()
    {
        // 获取Canvas缩放系数
        float scaleFactor = GetComponentInParent<Canvas>().scaleFactor;
        // Spacing follows canvas scaling: -140 with scaleFactor 1.5 gives -210; y and z stay 0, so
        // balls line up along x only.
        currentSpacing.x = pixelSpacing * scaleFactor;
    }
    private void Update()
    {
    }

    IEnumerator SpawnBatchCoroutine()
    {
        while (true)
        {
            for (int i = 0; i < batchCount; i++)
            {
                // With seven balls, the first pass adds an eighth and the next pass stops the
                // batch; the loop retries after the next interval.
                if (spawnedChildren.Count >= maxChildren) break;

                // The integer Random.Range excludes its upper bound, so every element of the set
                // can be drawn.
                int index = Random.Range(0, currentChildPrefab.Length);
                GameObject child = Instantiate(currentChildPrefab[index],
                    spawnPoint.position,
                    spawnPoint.rotation,
                    transform);
                spawnedChildren.Add(child);
            }
            UpdateQueuePositions();
            // Positions are re-tweened on every pass, even when the cap kept anything from
            // spawning.
            yield return new WaitForSeconds(spawnInterval);
        }
    }

    void UpdateQueuePositions()
    {
        for (int i = 0; i < spawnedChildren.Count; i++)
        {
            // A destroyed object compares equal to null here; it is skipped but keeps its slot, so
            // later balls keep their spacing.
            if (spawnedChildren[i] != null)
            {
                // 计算目标位置：起始点 + 间距*索引
                Vector3 targetPos = spawnPoint.position + i * currentSpacing;

                // 平滑移动
                spawnedChildren[i].transform.DOMove(targetPos, moveDuration);
            }
        }
    }

    public void Check(int num, bool isParry)
    {
        // num is 1-based: num 1 is the ball sitting at spawnPoint.
        int index = num - 1;
        if (index < 0 || index >= spawnedChildren.Count) return;
        if (spawnedChildren[index] == null) return;

        var currentTag = spawnedChildren[index].tag;

        // toDestroy collects the slots to remove and the queue drives a breadth-first walk outward
        // from the hit ball, which is seeded in both.
        HashSet<int> toDestroy = new HashSet<int>();
        Queue<int> queue = new Queue<int>();
        queue.Enqueue(index);
        toDestroy.Add(index);

        // Because && binds tighter than ||, the first stage reads as (canCombo && !isAttack) ||
        // (canCombo && isLightAttack); the second stage needs canCombo with a non-light attack in
        // progress.
        if (isParry)
        {
            //第一段棍反
            if (character.canCombo && !character.isAttack || (character.canCombo && character.isLightAttack))
            {
                // Only slash, stand and jab are converted and drive combo calls; any other tag
                // keeps its own name, though the clear timer still starts.
                switch (spawnedChildren[index].tag)
                {
                    case "slash":
                        currentTag = "slashGuard1";
                        character.BeginFirstCombo(1);
                        combo++;
                        break;
                    case "stand":
                        currentTag = "standGuard1";
                        character.BeginFirstCombo(2);
                        combo++;
                        break;
                    case "jab":
                        // Jab maps to jabGuard2 in both stages, so either stage reports code 10.
                        currentTag = "jabGuard2";
                        character.BeginFirstCombo(3);
                        combo++;
                        break;
                }
                //只要combo只要不转换成斩棍了
                //增加容差+清空类似弹刀的机制
                StartCoroutine(WaitClearCombo());
            }
            //第二段棍反
            else if (character.canCombo && !character.isLightAttack && character.isAttack)
            {
                // Second stage: confirms the combo on the character and resets the counter
                // straight away.
                Debug.Log("斩棍");
                switch (spawnedChildren[index].tag)
                {
                    case "slash":
                        currentTag = "slashGuard2";
                        character.ComfirmCombo(1);
                        combo = 0;
                        break;
                    case "stand":
                        currentTag = "standGuard2";
                        character.ComfirmCombo(2);
                        combo = 0;
                        break;
                    case "jab":
                        currentTag = "jabGuard2";
                        character.ComfirmCombo(3);
                        combo = 0;
                        break;
                }
            }
            // Reports a count of 1; a parry that matched neither stage sends the ball's own tag,
            // so a "ding" ball reports code 4.
            TriggerEvent(currentTag,1);
            // A parry removes only the hit ball; neighbours with the same tag stay.
            if (index < spawnedChildren.Count && spawnedChildren[index] != null)
            {
                Destroy(spawnedChildren[index]);
                spawnedChildren.RemoveAt(index);
            }
            UpdateQueuePositions();
        }
        else
        {
            combo = 0;
            // The size check runs before each dequeue, and after the seed every visited ball has a
            // neighbour already taken, so at most four are collected. Example: five "jab" balls
            // hit at slot 2 add 1 and 3, then 0, then stop with {0,1,2,3}. Destroyed slots fail
            // IsValidIndex and break a run.
            while (queue.Count > 0 && toDestroy.Count < 4)
            {
                int currentIndex = queue.Dequeue();

                // 检查前一个
                int prevIndex = currentIndex - 1;
                if (IsValidIndex(prevIndex) &&
                    !toDestroy.Contains(prevIndex) &&
                    spawnedChildren[prevIndex].tag == currentTag)
                {
                    toDestroy.Add(prevIndex);
                    queue.Enqueue(prevIndex);
                }

                // 检查后一个
                int nextIndex = currentIndex + 1;
                if (IsValidIndex(nextIndex) &&
                    !toDestroy.Contains(nextIndex) &&
                    spawnedChildren[nextIndex].tag == currentTag)
                {
                    toDestroy.Add(nextIndex);
                    queue.Enqueue(nextIndex);
                }
            }

            List<int> sortedIndices = new List<int>(toDestroy);
            // Descending order lets RemoveAt drop higher slots first so lower indices stay valid,
            // e.g. {2,0,3,1} becomes 3,2,1,0.
            sortedIndices.Sort((a, b) => b.CompareTo(a));

            foreach (int idx in sortedIndices)
            {
                if (idx < spawnedChildren.Count && spawnedChildren[idx] != null)
                {
                    Destroy(spawnedChildren[idx]);
                    // Destroy takes effect only at the end of the frame, so the tag is still
                    // readable; each removed ball fires its own event carrying the whole group
                    // size, so a run of three sends three events of 3.
                    TriggerEvent(spawnedChildren[idx].tag, sortedIndices.Count);
                }
            }
            foreach (int idx in sortedIndices)
            {
                if (idx < spawnedChildren.Count)
                {
                    spawnedChildren.RemoveAt(idx);
                }
            }
            // Adds the number of balls taken by this hit to the shared counter.
            CountManager.Instance.ballCount += sortedIndices.Count;
            UpdateQueuePositions();
        }
    }
    /// <summary>
    /// Each first-stage parry starts its own timer and earlier ones keep running, so parries at 0 s
    /// and 0.5 s reset combo at 1 s. Realtime waiting ignores timeScale, so it expires during pause
    /// too.
    /// </summary>
    IEnumerator WaitClearCombo()
    {
        yield return new WaitForSecondsRealtime(1f);
        Debug.Log("清空combo");
        combo = 0;
    }
    bool IsValidIndex(int index)
    {
        return index >= 0 && index < spawnedChildren.Count
            && spawnedChildren[index] != null;
    }

    /// <summary>
    /// Maps tag names to codes 1 to 10 for returnEvent listeners; a tag not listed raises nothing.
    /// </summary>
    private void TriggerEvent(string tag,int ballCount)
    {
        // 使用 switch 替代 if-else
        switch (tag)
        {
            case "slash":   returnEvent.Invoke(1, ballCount); break;
            case "stand":   returnEvent.Invoke(2, ballCount); break;
            case "jab":     returnEvent.Invoke(3, ballCount); break;
            case "ding":    returnEvent.Invoke(4,ballCount); break;
            case "solidStone":  returnEvent.Invoke(5,ballCount); break;
            case "slashGuard1":  returnEvent.Invoke(6,ballCount); break;
            case "slashGuard2":  returnEvent.Invoke(7,ballCount); break;
            case "standGuard1":  returnEvent.Invoke(8 , ballCount); break;
            case "standGuard2":  returnEvent.Invoke(9,ballCount); break;
            case "jabGuard2": returnEvent.Invoke(10,ballCount); break;
        }
    }
}
