/*
 * Leaves fading afterimages of a weapon sprite. A pool of SpriteRenderer ghosts is built in Awake
 * under a separate root object. StartTrail runs a loop that, every spawnInterval, copies the
 * weapon bone's pose and the weapon sprite's current sprite and colour onto a pooled ghost. Each
 * ghost fades to transparent while shrinking to 80%, then returns to the queue. StopTrail stops
 * every coroutine and returns all active ghosts at once; the pool grows when empty and is
 * destroyed with the component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeaponShadow : MonoBehaviour
{
    [Header("骨骼绑定")]
    public Transform weaponBone;      // 武器骨骼
    public SpriteRenderer weaponVisual;  // 武器视觉
    public SpriteRenderer HeavyWeaponVisual;
    
    // 残影参数 --------------------------------------------------------------
    [Header("残影参数")]
    [Tooltip("残影持续时间")]
    public float fadeDuration = 0.3f;
    
    [Tooltip("生成间隔（建议小于fadeDuration）")]
    [Range(0.01f, 0.5f)]
    public float spawnInterval = 0.05f;
    
    // 对象池系统 ------------------------------------------------------------
    [Header("对象池配置")]
    [Tooltip("最小初始对象数量")]
    [SerializeField] private int minPoolSize = 10;
    
    [Tooltip("每次动态扩容数量")]
    [SerializeField] private int dynamicExpandStep = 5;
    /// <summary>
    /// A renderer moves from ghostPool to activeGhosts when it spawns, and back again when its fade
    /// ends or StopTrail runs.
    /// </summary>
    private Queue<SpriteRenderer> ghostPool = new Queue<SpriteRenderer>();
    private List<SpriteRenderer> activeGhosts = new List<SpriteRenderer>();
    
    // 运行时变量
    private bool isTrailActive;
    private Sprite currentSprite;
    private Transform poolParent;

    private void Awake()
    {
        ValidateParameters();
        InitializePool();
    }

    private void ValidateParameters()
    {
        // With spawnInterval 0.05, fadeDuration becomes at least 0.075; the pool size has a floor
        // of 8 and the growth step a floor of 3.
        fadeDuration = Mathf.Max(spawnInterval * 1.5f, fadeDuration);
        minPoolSize = Mathf.Max(8, minPoolSize);
        dynamicExpandStep = Mathf.Max(3, dynamicExpandStep);
    }

    private void InitializePool()
    {
        // 创建统一的父级对象
        poolParent = new GameObject(gameObject.name + "_GhostPool").transform;
        // Kept at the scene root so spawned ghosts stay where they were placed instead of
        // following this object.
        poolParent.SetParent(null);
        poolParent.gameObject.hideFlags = HideFlags.NotEditable;
        
        // 计算初始池大小 = (持续时间 / 间隔) * 2
        int initialSize = Mathf.Max(
            Mathf.CeilToInt(fadeDuration / spawnInterval) * 2,
            minPoolSize
        );
        ExpandPool(initialSize);
    }

    private void ExpandPool(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // The running total numbers each ghost, so the first one is BoneGhost_000.
            GameObject ghostObj = new GameObject($"BoneGhost_{ghostPool.Count + activeGhosts.Count:000}");
            ghostObj.transform.SetParent(poolParent);

            SpriteRenderer ghostRenderer = ghostObj.AddComponent<SpriteRenderer>();
            // Each ghost gets its own material instance, which OnDestroy destroys.
            ghostRenderer.material = new Material(Shader.Find("Sprites/Default"));
            ghostRenderer.gameObject.SetActive(false);

            ghostPool.Enqueue(ghostRenderer);
        }
    }

    private void Update()
    {
        if (weaponVisual != null)
        {
            // The sprite is cached every frame so each ghost copies whatever sprite the weapon
            // shows when it spawns.
            currentSprite = weaponVisual.sprite;
        }
    }

    // 公共接口
    public void StartTrail()
    {
        // The flag stops a second spawning loop from starting while one already runs.
        if (!isTrailActive)
        {
            isTrailActive = true;
            StartCoroutine(GenerateTrail());
        }
    }

    IEnumerator GenerateTrail()
    {
        while (isTrailActive)
        {
            CreateBoneGhost();
            // This is a scaled wait, so the spawn rate slows with Time.timeScale.
            yield return new WaitForSeconds(spawnInterval);
        }
    }

    private void CreateBoneGhost()
    {
        // An empty pool grows by dynamicExpandStep rather than reusing an active ghost, so total
        // capacity only rises.
        if (ghostPool.Count == 0)
        {
            ExpandPool(dynamicExpandStep);
            Debug.LogWarning($"对象池扩容：{gameObject.name} 新增{dynamicExpandStep}个，总容量：{ghostPool.Count + activeGhosts.Count}");
        }

        SpriteRenderer ghostRenderer = ghostPool.Dequeue();
        activeGhosts.Add(ghostRenderer);

        ghostRenderer.sprite = currentSprite;
        ghostRenderer.transform.position = weaponBone.position;
        ghostRenderer.transform.rotation = weaponBone.rotation;
        ghostRenderer.transform.localScale = weaponBone.lossyScale;
        ghostRenderer.color = weaponVisual.color;
        // Drawn one sorting order below the weapon so the ghost sits behind it.
        ghostRenderer.sortingOrder = weaponVisual != null ? 
            weaponVisual.sortingOrder - 1 : 0;

        ghostRenderer.gameObject.SetActive(true);
        StartCoroutine(FadeGhost(ghostRenderer));
    }

    IEnumerator FadeGhost(SpriteRenderer renderer)
    {
        float timer = 0f;
        // The starting scale and colour are captured so the ghost can be restored before reuse.
        Vector3 originalScale = renderer.transform.localScale;
        Color originalColor = renderer.color;

        while (timer < fadeDuration)
        {
            timer += Time.deltaTime;
            // With fadeDuration 0.3, after 0.15 s the ghost has half its starting alpha, its tint
            // is halfway to white, and it is at 90% of its starting scale.
            float progress = Mathf.Clamp01(timer / fadeDuration);
            
            renderer.color = Color.Lerp(originalColor, 
                new Color(1f, 1f, 1f, 0f), progress);
            
            renderer.transform.localScale = Vector3.Lerp(originalScale, 
                originalScale * 0.8f, progress);
            
            yield return null;
        }

        // 回收对象
        renderer.gameObject.SetActive(false);
        renderer.transform.localScale = originalScale;
        renderer.color = originalColor;
        ghostPool.Enqueue(renderer);
        activeGhosts.Remove(renderer);
    }

    public void StopTrail()
    {
        // This stops every coroutine on the component, the spawning loop and all fades included,
        // so no fade later re-enqueues a ghost already returned here.
        StopAllCoroutines();
        isTrailActive = false;

        // 立即回收所有活跃残影
        foreach (var ghost in activeGhosts)
        {
            ghost.gameObject.SetActive(false);
            // Scale is reset to the bone's current world scale, and colour stays as the fade left
            // it; CreateBoneGhost overwrites both on reuse.
            ghost.transform.localScale = weaponBone.lossyScale;
            ghostPool.Enqueue(ghost);
        }
        activeGhosts.Clear();
    }

    private void OnDestroy()
    {
        if (poolParent != null)
        {
            Destroy(poolParent.gameObject);
        }
        // Materials were created for each ghost, so each is destroyed here along with the pool
        // root.
        foreach (var ghost in ghostPool) Destroy(ghost.material);
        foreach (var ghost in activeGhosts) Destroy(ghost.material);
    }
}
