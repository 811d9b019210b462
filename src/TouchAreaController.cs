/*
 * Turns raw touches on a UI rect into battle UnityEvents using enhanced-touch callbacks and a
 * plain rect test, so other UI on top does not block it. A finger that goes down inside the rect
 * while TouchStatus.battleCanTouch is set fires touchEvent once and is tracked. Every frame
 * performEvent fires once per tracked finger. When a tracked finger lifts canceltouchEvent fires,
 * and tracking ends once no fingers remain.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections.Generic; // 用于存储多手指状态
using UnityEngine.InputSystem.EnhancedTouch;
using Touch = UnityEngine.InputSystem.EnhancedTouch.Touch;

[RequireComponent(typeof(RectTransform))]
public class TouchAreaController : MonoBehaviour
{
    private RectTransform _touchAreaRect;
    private Camera _uiCamera;

    // 存储当前所有活跃手指信息：Key=手指ID, Value=当前位置
    private Dictionary<int, Vector2> _activeFingers = new Dictionary<int, Vector2>();
    /// <summary>
    /// Keys are Finger.index values; the stored position is the one at press time and is not
    /// updated by movement.
    /// </summary>
    private bool isPerform;
    public UnityEvent touchEvent;
    public UnityEvent performEvent;

    public UnityEvent canceltouchEvent;

    void Start()
    {
        _touchAreaRect = GetComponent<RectTransform>();
        Canvas canvas = GetComponentInParent<Canvas>();
        _uiCamera = canvas.renderMode == RenderMode.ScreenSpaceCamera ? canvas.worldCamera : null;
    }

    void OnEnable()
    {
        // Only presses and lifts are subscribed, so a finger sliding in after going down elsewhere
        // is never tracked.
        EnhancedTouchSupport.Enable();
        // 注册增强触摸事件
        Touch.onFingerDown += OnFingerDown;
        Touch.onFingerUp += OnFingerUp;
    }

    void OnDisable()
    {
        EnhancedTouchSupport.Disable();
        // 取消注册事件
        Touch.onFingerDown -= OnFingerDown;
        Touch.onFingerUp -= OnFingerUp;
    }
    /// <summary>
    /// 手指按下时的处理
    /// </summary>
    private void OnFingerDown(Finger finger)
    {
        // 检查触摸是否在目标区域内
        if (IsTouchInImageArea(finger.screenPosition) && TouchStatus.Instance.battleCanTouch)
        {
            // Both the area test and TouchStatus.battleCanTouch must pass, so presses while a
            // pause, game-over or guide panel is open are ignored.
            Debug.Log("触摸在Image区域内！触发逻辑");
            InvokeTouchEvent(); // 核心功能
            _activeFingers[finger.index] = finger.screenPosition; // 记录当前手指
            isPerform = true;
        }
    }
    /// <summary>
    /// 手指抬起时的处理
    /// </summary>
    private void OnFingerUp(Finger finger)
    {
        if (_activeFingers.ContainsKey(finger.index))
        {
            _activeFingers.Remove(finger.index);
            Debug.Log($"手指 {finger.index} 抬起，停止移动");
            // Fires for each tracked finger that lifts, even while other tracked fingers are still
            // down.
            canceltouchEvent.Invoke();
        }
        isPerform = _activeFingers.Count > 0;
    }

    /// <summary>
    /// 主循环逻辑（需要在Update中处理活跃手指）
    /// </summary>
    private void Update()
    {
        if (isPerform)
        {
            // 对所有活跃手指执行高频逻辑
            foreach (int fingerId in _activeFingers.Keys)
            {
                // Runs once per tracked finger, so two held fingers raise performEvent twice per
                // frame; the finger id itself is not passed.
                performEvent.Invoke();
            }
        }
    }

    /// <summary>
    /// 坐标有效性检查
    /// </summary>
    private bool IsTouchInImageArea(Vector2 screenPosition)
    {
        // Same conversion as the slider: the press counts only inside this RectTransform's rect.
        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            _touchAreaRect,
            screenPosition,
            _uiCamera,
            out localPoint
        );
        return _touchAreaRect.rect.Contains(localPoint);
    }

    /// <summary>
    /// 示例功能逻辑
    /// </summary>
    void InvokeTouchEvent()
    {
        Debug.Log("执行核心逻辑");
        touchEvent.Invoke();
    }
}
