// Stand-in for uGUI (UnityEngine.UI: Text, Button, ScrollRect) and UnityEngine.Events (UnityAction, UnityEvent).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events {
    public delegate void UnityAction();

    public class UnityEvent {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
        internal UnityEvent Clone() { var e = (UnityEvent)MemberwiseClone(); e.calls = new List<UnityAction>(calls); return e; }
    }
}

namespace UnityEngine.UI {
    public class Text : MonoBehaviour {
        public string text = "";
    }

    public class Button : MonoBehaviour {
        public class ButtonClickedEvent : UnityEvent { }
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        internal override void Copied() => onClick = (ButtonClickedEvent)onClick.Clone();
    }

    public class ScrollRect : MonoBehaviour {
        public RectTransform content;
        public Vector2 velocity;
        public float decelerationRate = 0.135f;
        /// <summary>
        /// Slides content along x only and never clamps it, while Unity's ScrollRect also scrolls
        /// vertically and springs content back into its viewport.
        /// </summary>
        void LateUpdate() {
            if (content == null) return;
            float dt = Time.deltaTime;
            var p = content.localPosition; p.x += velocity.x * dt; content.localPosition = p;
            velocity *= Mathf.Pow(decelerationRate, dt);
            if (velocity.magnitude < 1) velocity = Vector2.zero;
        }
    }
}
