/*
 * Drives a UI Slider straight from Input System enhanced-touch callbacks rather than UI pointer
 * events. A finger that goes down inside the slider's rect claims it, and only that finger's
 * presses and moves set the value until it lifts. Each update maps the touch's local x across the
 * rect width to a normalized value. That value is mirrored for any direction but left-to-right and
 * optionally clamped. It reaches the slider and OnValueChanged only when it differs from the last
 * value sent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.InputSystem.EnhancedTouch;
using Touch = UnityEngine.InputSystem.EnhancedTouch.Touch;

[RequireComponent(typeof(Slider))]
public class SliderTouchArea : MonoBehaviour
{
    [Header("Slider Settings")]
    [SerializeField] private float sensitivity = 1f;
    [SerializeField] private bool clampValue;
    public UnityEvent<float> OnValueChanged;

    private Slider _slider;
    private RectTransform _sliderRect;
    private Camera _uiCamera;
    private float _lastValue;
    /// <summary>
    /// Holds Finger.index of the owning finger, or -1 while no finger owns the slider.
    /// </summary>
    private int _activeFingerId = -1; // 当前控制滑条的手指ID

    void Start()
    {
        _slider = GetComponent<Slider>();
        _sliderRect = _slider.GetComponent<RectTransform>();
        // Only a ScreenSpaceCamera canvas supplies its world camera; every other render mode gets
        // null, which RectTransformUtility treats as an overlay canvas.
        _uiCamera = GetComponentInParent<Canvas>().renderMode ==
            RenderMode.ScreenSpaceCamera ?
            GetComponentInParent<Canvas>().worldCamera : null;
        _lastValue = _slider.value;
    }

    void OnEnable()
    {
        EnhancedTouchSupport.Enable();

        // 注册触摸事件
        Touch.onFingerDown += OnFingerDown;
        Touch.onFingerMove += OnFingerMove;
        Touch.onFingerUp += OnFingerUp;
    }

    void OnDisable()
    {
        EnhancedTouchSupport.Disable();
        // Dropping ownership here means a finger still held when the object is disabled does not
        // keep control after it is re-enabled.
        _activeFingerId = -1;

        Touch.onFingerDown -= OnFingerDown;
        Touch.onFingerMove -= OnFingerMove;
        Touch.onFingerUp -= OnFingerUp;
    }

    void OnFingerDown(Finger finger)
    {
        // 仅当没有活跃手指且当前手指在滑条区域内时激活
        if (_activeFingerId == -1 && IsTouchInSliderArea(finger.screenPosition))
        {
            // The first finger to land inside the rect wins; other fingers are ignored until this
            // one lifts and clears the id.
            _activeFingerId = finger.index;
            UpdateSliderValue(finger.screenPosition);
        }
    }

    void OnFingerMove(Finger finger)
    {
        if (finger.index == _activeFingerId)
        {
            UpdateSliderValue(finger.screenPosition);
        }
    }

    void OnFingerUp(Finger finger)
    {
        if (finger.index == _activeFingerId)
        {
            _activeFingerId = -1;
        }
    }

    void UpdateSliderValue(Vector2 screenPosition)
    {
        // 转换为本地坐标
        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            _sliderRect,
            screenPosition,
            _uiCamera,
            out localPoint);

        // 计算归一化值（考虑方向）
        float normalizedValue = (localPoint.x - _sliderRect.rect.x) / _sliderRect.rect.width;
        // rect.x is the rect's left edge in local space, so with x = -100, width 200 and a touch
        // at local x 50 the value is (50 + 100) / 200 = 0.75. Sensitivity 2 would make that 1.5,
        // which only clamping pulls back to 1.
        normalizedValue *= sensitivity;

        // 处理滑条方向
        float finalValue;
        if (_slider.direction == Slider.Direction.LeftToRight)
        {
            finalValue = clampValue ? Mathf.Clamp01(normalizedValue) : normalizedValue;
        }
        else
        {
            // Every non-LeftToRight direction, vertical ones included, still reads the x axis and
            // is mirrored, so 0.75 becomes 0.25.
            finalValue = clampValue ? Mathf.Clamp01(1 - normalizedValue) : 1 - normalizedValue;
        }

        // 限制变化频率
        if (!Mathf.Approximately(finalValue, _lastValue))
        {
            Debug.Log(finalValue);
            _slider.value = finalValue;
            OnValueChanged?.Invoke(finalValue);
            // _lastValue records only what this method last sent, so changes made to the slider
            // elsewhere do not affect the comparison.
            _lastValue = finalValue;
        }
    }

    /// <summary>
    /// Uses the same screen-to-local conversion as UpdateSliderValue, so a press counts only inside
    /// the slider's own RectTransform bounds.
    /// </summary>
    bool IsTouchInSliderArea(Vector2 screenPosition)
    {
        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            _sliderRect,
            screenPosition,
            _uiCamera,
            out localPoint);

        // 检查触摸点是否在滑条Rect范围内
        return _sliderRect.rect.Contains(localPoint);
    }
}
