// Stands in for Unity's UI (UnityEngine.UI: Text, Image, Button, CanvasGroup), UnityEngine.Events
// (UnityEvent, UnityAction) and UnityEngine.EventSystems (pointer handlers and their event data).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI {
    [RequireComponent(typeof(RectTransform))]
    public class Text : Behaviour {
        public string text = "";
        public Color color = Color.black;
        public TextAnchor alignment;
        public int fontSize = 14;

        // Estimates: a character is half the font size wide, a line 1.2 font sizes high, lines wrap at the rect's width.
        float CharWidth => fontSize * 0.5f;
        string[] Lines => (text ?? "").Split('\n');
        public float preferredWidth => Lines.Max(l => l.Length) * CharWidth;
        public float preferredHeight {
            get {
                float width = ((RectTransform)transform).sizeDelta.x;
                // A width of zero or less turns wrapping off, so each source line counts as one;
                // Unity's Text measures the glyphs and follows its overflow settings.
                int lines = Lines.Sum(l => width > 0 ? Math.Max(1, (int)Math.Ceiling(l.Length * CharWidth / width)) : 1);
                return lines * fontSize * 1.2f;
            }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Image : Behaviour {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

        public Sprite sprite;
        public Color color = Color.white;
        public Type type;
        public FillMethod fillMethod;
        [SerializeField] float fill = 1;
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0f, 1f); }
        public RectTransform rectTransform => (RectTransform)transform;
        public void SetNativeSize() { if (sprite != null) rectTransform.sizeDelta = sprite.size; }
    }

    public class Button : Behaviour {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class CanvasGroup : Component {
        [SerializeField] float a = 1;
        public float alpha { get => a; set => a = Math.Clamp(value, 0f, 1f); }
        public bool blocksRaycasts = true;
        public bool interactable = true;
    }
}

namespace UnityEngine.Events {
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }
}

namespace UnityEngine.EventSystems {
    public class PointerEventData {
        public Vector2 position;
        public Camera pressEventCamera;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}
