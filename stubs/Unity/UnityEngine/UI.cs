// Stand-in for Unity's UI (UnityEngine.UI), events (UnityEngine.Events) and drag interfaces
// (UnityEngine.EventSystems): the components keep the values the scripts set and read; nothing
// is drawn. Setting Toggle.isOn to a new value fires onValueChanged; a ToggleGroup keeps one on.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    /// <summary>
    /// Listener lists, toggle groups and child parts found on demand are plain in-memory objects,
    /// so every change takes effect at once, inside the call that made it.
    /// </summary>
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class PointerEventData
    {
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        string value = "";

        public string text
        {
            get { return value; }
            set { this.value = value ?? ""; }
        }

        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public bool resizeTextForBestFit { get; set; }
    }

    public class Image : Graphic
    {
        Material assigned;

        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;

        public Material material
        {
            get { return assigned ?? (assigned = new Material { name = "Default UI Material" }); }
            set { assigned = value; }
        }
    }

    public class Selectable : MonoBehaviour
    {
        Image targetImage;

        public bool interactable { get; set; } = true;

        /// <summary>The Image the selectable tints: the one on its own object.</summary>
        public Image image
        {
            // When the object has no Image, this stub adds one, unlike Unity, whose image is the
            // target graphic as an Image and is null when none is set.
            get { return targetImage ?? (targetImage = gameObject.GetComponent<Image>() ?? gameObject.AddComponent<Image>()); }
        }
    }

    public class Button : Selectable
    {
    }

    public class Toggle : Selectable
    {
        bool on;
        ToggleGroup toggleGroup;

        public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();

        public ToggleGroup group
        {
            get { return toggleGroup; }
            set
            {
                toggleGroup?.toggles.Remove(this);
                toggleGroup = value;
                if (value != null)
                {
                    value.toggles.Add(this);
                    if (on)
                    {
                        value.TurnOffOthers(this);
                    }
                }
            }
        }

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value || (!value && toggleGroup != null && toggleGroup.OnlyOn(this)))
                {
                    return;
                }
                on = value;
                if (value && toggleGroup != null)
                {
                    toggleGroup.TurnOffOthers(this);
                }
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();

        internal bool OnlyOn(Toggle toggle)
        {
            return toggle.isOn && toggles.TrueForAll(t => t == toggle || !t.isOn);
        }

        internal void TurnOffOthers(Toggle toggle)
        {
            foreach (Toggle other in toggles.ToArray())
            {
                if (other != toggle)
                {
                    other.isOn = false;
                }
            }
        }
    }

    public class InputField : Selectable
    {
        string value = "";

        public string text
        {
            get { return value; }
            set { this.value = value ?? ""; }
        }
    }

    public class Scrollbar : Selectable
    {
        public float value { get; set; }
    }

    public class ScrollRect : MonoBehaviour
    {
        RectTransform contentTransform;
        RectTransform viewportTransform;

        public RectTransform content
        {
            // Content and viewport are new children named Content and Viewport, made on first
            // read, unlike Unity, which returns the RectTransforms assigned to it, or null.
            get { return contentTransform ?? (contentTransform = Child("Content")); }
        }

        public RectTransform viewport
        {
            get { return viewportTransform ?? (viewportTransform = Child("Viewport")); }
        }

        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public float horizontalNormalizedPosition { get; set; }
        public float verticalNormalizedPosition { get; set; } = 1;
        public Vector2 velocity { get; set; }

        RectTransform Child(string name)
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(transform);
            return (RectTransform)child.transform;
        }
    }
}
