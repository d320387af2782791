// Plain stand-in for Unity's events and UI controls (UnityEvent/UnityAction, Button, Text,
// Image, Toggle, ScrollRect, CanvasGroup, Canvas, EventSystem): they hold their values; `click`
// invokes a Button.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 a);
    public delegate void UnityAction<T0, T1>(T0 a, T1 b);
    public delegate void UnityAction<T0, T1, T2>(T0 a, T1 b, T2 c);

    public abstract class UnityEventBase { }
    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction a) => calls.Add(a);
        public void RemoveListener(UnityAction a) => calls.Remove(a);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }
    public class UnityEvent<T> : UnityEventBase
    {
        List<UnityAction<T>> calls = new List<UnityAction<T>>();
        public void AddListener(UnityAction<T> a) => calls.Add(a);
        public void RemoveListener(UnityAction<T> a) => calls.Remove(a);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke(T v) { foreach (var c in calls.ToArray()) c(v); }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current => Object.FindObjectOfType<EventSystem>();
        /// <summary>
        /// Always false in this stub, unlike Unity, which reports whether the pointer is over an
        /// event-system object.
        /// </summary>
        public bool IsPointerOverGameObject() => false;
        public bool IsPointerOverGameObject(int id) => false;
    }
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public class Canvas : Behaviour { public int sortingOrder; public Camera worldCamera; public RenderMode renderMode; }
    public class CanvasGroup : Behaviour { public float alpha = 1; public bool interactable = true, blocksRaycasts = true; }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    public class Graphic : MonoBehaviour { public Color color = Color.white; public bool raycastTarget = true; public RectTransform rectTransform => transform as RectTransform; public Material material; }
    public class Selectable : MonoBehaviour { public bool interactable = true; public Graphic targetGraphic; }
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
    public class Text : Graphic { public string text = ""; public int fontSize = 14; }
    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Sprite overrideSprite { get => sprite; set => sprite = value; }
        public float fillAmount = 1;
        public Type type;
        /// <summary>
        /// This stub does not resize, unlike Unity, which sets the size to the sprite's pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }
    public class RawImage : Graphic { public Texture texture; }
    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool _on;
        // As in Unity: turning one on turns the group's others off; the last one on stays on unless the group allows switch-off.
        public bool isOn
        {
            get => _on;
            set
            {
                if (_on == value) return;
                _on = value;
                if (group != null && group.isActiveAndEnabled && isActiveAndEnabled && (_on || (!group.AnyTogglesOn() && !group.allowSwitchOff))) { _on = true; group.NotifyToggleOn(this); }
                onValueChanged.Invoke(_on);
            }
        }
        public ToggleGroup group;
    }
    public class ToggleGroup : MonoBehaviour
    {
        public bool allowSwitchOff;
        IEnumerable<Toggle> Toggles => Engine.AllObjects().SelectMany(g => g.GetComponents<Toggle>()).Where(t => t.group == this && t.isActiveAndEnabled).ToList();
        public bool AnyTogglesOn() => Toggles.Any(t => t.isOn);
        public void NotifyToggleOn(Toggle on) { foreach (var t in Toggles) if (t != on) t.isOn = false; }
    }
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content, viewport;
        public bool horizontal, vertical = true;
        public float verticalNormalizedPosition = 1, horizontalNormalizedPosition;
    }
    public class InputField : Selectable
    {
        [SerializeField] string m_Text = "";
        // As in Unity: null is stored as "".
        public string text { get => m_Text; set => m_Text = value ?? ""; }
        public class SubmitEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit = new SubmitEvent(), onValueChanged = new SubmitEvent();
    }
    /// <summary>
    /// The layout group and fitter classes here hold no settings and arrange no children, unlike
    /// Unity's.
    /// </summary>
    public class LayoutGroup : MonoBehaviour { }
    public class GridLayoutGroup : LayoutGroup { }
    public class VerticalLayoutGroup : LayoutGroup { }
    public class HorizontalLayoutGroup : LayoutGroup { }
    public class ContentSizeFitter : MonoBehaviour { }
    /// <summary>
    /// No layout is rebuilt in this stub, unlike Unity, which recalculates the layout at once.
    /// </summary>
    public static class LayoutRebuilder { public static void ForceRebuildLayoutImmediate(RectTransform r) { } }
}
