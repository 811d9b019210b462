// Stand-in for UnityEngine.Events (UnityEvent), UnityEngine.UI (Image, Slider, Button), Canvas,
// CanvasGroup, RectTransformUtility, UnityEngine.EventSystems (EventSystem, selection, pointer
// handlers) and TMPro's TMP_Text.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 a);
    public delegate void UnityAction<T0, T1>(T0 a, T1 b);
    public delegate void UnityAction<T0, T1, T2>(T0 a, T1 b, T2 c);

    [Serializable]
    public abstract class UnityEventBase
    {
        public abstract int GetListenerCount();
        public override string ToString() => $"{GetListenerCount()} listeners";
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction a) => calls.Add(a);
        public void RemoveListener(UnityAction a) => calls.Remove(a);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke() { foreach (var c in calls.ToList()) c(); }
        public override int GetListenerCount() => calls.Count;
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> a) => calls.Add(a);
        public void RemoveListener(UnityAction<T0> a) => calls.Remove(a);
        public void Invoke(T0 a) { foreach (var c in calls.ToList()) c(a); }
        public override int GetListenerCount() => calls.Count;
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        readonly List<UnityAction<T0, T1>> calls = new List<UnityAction<T0, T1>>();
        public void AddListener(UnityAction<T0, T1> a) => calls.Add(a);
        public void RemoveListener(UnityAction<T0, T1> a) => calls.Remove(a);
        public void Invoke(T0 a, T1 b) { foreach (var c in calls.ToList()) c(a, b); }
        public override int GetListenerCount() => calls.Count;
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public float scaleFactor = 1;
        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public static class RectTransformUtility
    {
        /// <summary>Overlay canvas: the local point is the screen point less the rect's position.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // cam, rotation, scale and canvas mode are ignored and the result is always true;
            // Unity projects through the camera for non-overlay canvases and returns false when
            // the point misses the rect's plane.
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
        [NonSerialized] float _fillAmount = 1;
        public float fillAmount { get => _fillAmount; set => _fillAmount = Mathf.Clamp01(value); }
    }

    public class Selectable : Behaviour
    {
        public void Select()
        {
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
        [Serializable] public class SliderEvent : Events.UnityEvent<float> { }
        /// <summary>
        /// Plain fields here: changing them does not re-clamp value, while Unity's Slider
        /// re-applies the current value when minValue or maxValue changes.
        /// </summary>
        public float minValue = 0, maxValue = 1;
        public Direction direction = Direction.LeftToRight;
        public SliderEvent onValueChanged = new SliderEvent();
        [NonSerialized] float _value;
        /// <summary>Kept in min..max; onValueChanged runs when it changes.</summary>
        public float value
        {
            get => _value;
            set
            {
                var v = Mathf.Clamp(value, minValue, maxValue);
                if (v == _value) return;
                _value = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

    public class BaseEventData
    {
        public EventSystem eventSystem;
        public BaseEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }
    }
    public class PointerEventData : BaseEventData { public PointerEventData(EventSystem es) : base(es) { } }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject;

        void OnEnable() { if (current == null) current = this; }
        void OnDisable() { if (current == this) current = null; }

        /// <summary>Tells the old selection OnDeselect and the new one OnSelect.</summary>
        public void SetSelectedGameObject(GameObject selected, BaseEventData data = null)
        {
            if (selected == currentSelectedGameObject) return;
            data ??= new BaseEventData(this);
            var old = currentSelectedGameObject;
            currentSelectedGameObject = selected;
            if (old != null) Execute<IDeselectHandler>(old, h => h.OnDeselect(data));
            if (selected != null) Execute<ISelectHandler>(selected, h => h.OnSelect(data));
        }

        /// <summary>Calls each active and enabled handler on the object, as ExecuteEvents does.</summary>
        public static void Execute<T>(GameObject target, Action<T> call) where T : IEventSystemHandler
        {
            foreach (var c in target.GetComponents<T>().ToList())
                if (c is not Behaviour b || b.isActiveAndEnabled) World.Guard(() => call(c));
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text = "";
        public UnityEngine.Color color = UnityEngine.Color.white;
    }
    public class TextMeshProUGUI : TMP_Text { }
}
