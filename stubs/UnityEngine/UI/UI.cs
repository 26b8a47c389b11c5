// Stand-in du moteur Unity (voir README.md) : l'interface (UnityEngine.UI, EventSystems, Events).
// Rien n'est affiché : les composants gardent leurs valeurs, l'hôte lit les textes et clique les boutons.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }

        internal override void CopyValues(Transform _other)
        {
            base.CopyValues(_other);
            if (_other is RectTransform r)
            {
                anchoredPosition = r.anchoredPosition;
                sizeDelta = r.sizeDelta;
                anchorMin = r.anchorMin;
                anchorMax = r.anchorMax;
                pivot = r.pivot;
            }
        }

        public void SetSizeWithCurrentAnchors(Axis _axis, float _size)
        {
            if (_axis == Axis.Horizontal)
                sizeDelta.x = _size;
            else
                sizeDelta.y = _size;
        }

        public enum Axis { Horizontal, Vertical }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
        public RenderMode renderMode;
        public Camera worldCamera;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class Font : Object { }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 _arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> m_listeners = new List<UnityAction>();

        public void AddListener(UnityAction _call) { m_listeners.Add(_call); }
        public void RemoveListener(UnityAction _call) { m_listeners.Remove(_call); }
        public void RemoveAllListeners() { m_listeners.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction a in m_listeners.ToArray())
                a();
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> m_listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> _call) { m_listeners.Add(_call); }
        public void RemoveListener(UnityAction<T0> _call) { m_listeners.Remove(_call); }
        public void RemoveAllListeners() { m_listeners.Clear(); }

        public void Invoke(T0 _arg)
        {
            foreach (UnityAction<T0> a in m_listeners.ToArray())
                a(_arg);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public EventSystem currentInputModule;
        public GameObject selectedObject;
    }

    public class PointerEventData : BaseEventData { }

    public interface IEventSystemHandler { }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData _eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData _eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData _eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData _eventData); }

    public class UIBehaviour : MonoBehaviour { }

    // Garde la sélection, prévient l'ancien et le nouvel objet sélectionnés
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current;
        [NonSerialized] private GameObject m_selected;

        public GameObject currentSelectedGameObject { get { return m_selected; } }
        public GameObject firstSelectedGameObject;

        protected void OnEnable()
        {
            if (current == null)
                current = this;
        }

        public void SetSelectedGameObject(GameObject _selected)
        {
            if (_selected == m_selected)
                return;
            BaseEventData data = new BaseEventData { currentInputModule = this, selectedObject = _selected };
            if (m_selected != null)
            {
                foreach (IDeselectHandler h in m_selected.GetComponents<IDeselectHandler>())
                    h.OnDeselect(data);
            }
            m_selected = _selected;
            if (_selected != null)
            {
                foreach (ISelectHandler h in _selected.GetComponents<ISelectHandler>())
                    h.OnSelect(data);
            }
        }

        public void SetSelectedGameObject(GameObject _selected, BaseEventData _data) { SetSelectedGameObject(_selected); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    [RequireComponent(typeof(RectTransform))]
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public Material material;
        public bool raycastTarget = true;

        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        public void CrossFadeAlpha(float _alpha, float _duration, bool _ignoreTimeScale) { color.a = _alpha; }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
        public Font font;
        public FontStyle fontStyle;
        public TextAnchor alignment;
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        public Sprite sprite;
        public Sprite overrideSprite;
        public float fillAmount = 1f;
        public Type type;
        public bool preserveAspect;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
    }

    public class Selectable : UIBehaviour, ISelectHandler
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }

        public void Select()
        {
            if (EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(gameObject);
        }

        public virtual void OnSelect(BaseEventData _eventData) { }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        // Pour l'hôte : le clic d'un joueur
        public void Click()
        {
            if (isActiveAndEnabled && interactable)
                onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        private float m_value;
        public float minValue;
        public float maxValue = 1f;
        public bool wholeNumbers;
        public SliderEvent onValueChanged = new SliderEvent();

        public float value
        {
            get { return m_value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers)
                    v = Mathf.Round(v);
                if (v == m_value)
                    return;
                m_value = v;
                onValueChanged.Invoke(v);
            }
        }

        public float normalizedValue { get { return Mathf.InverseLerp(minValue, maxValue, m_value); } }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public Sprite image;
            public OptionData() { }
            public OptionData(string _text) { text = _text; }
        }

        public class DropdownEvent : UnityEvent<int> { }

        private int m_value;
        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        public Text captionText;

        public int value
        {
            get { return m_value; }
            set
            {
                int v = Mathf.Clamp(value, 0, Mathf.Max(0, options.Count - 1));
                if (v == m_value)
                    return;
                m_value = v;
                RefreshShownValue();
                onValueChanged.Invoke(v);
            }
        }

        public void AddOptions(List<OptionData> _options) { options.AddRange(_options); }
        public void AddOptions(List<string> _options) { options.AddRange(_options.Select(o => new OptionData(o))); }
        public void ClearOptions() { options.Clear(); m_value = 0; }

        public void RefreshShownValue()
        {
            if (captionText != null && m_value < options.Count)
                captionText.text = options[m_value].text;
        }
    }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class Scrollbar : Selectable
    {
        public float value;
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public RectTransform viewport;
        public float verticalNormalizedPosition = 1f;
        public float horizontalNormalizedPosition;
        public Scrollbar verticalScrollbar;
    }

    public class LayoutElement : UIBehaviour
    {
        public float minHeight = -1f;
        public float minWidth = -1f;
        public float preferredHeight = -1f;
        public float preferredWidth = -1f;
        public float flexibleHeight = -1f;
        public float flexibleWidth = -1f;
        public bool ignoreLayout;
    }

    public class LayoutGroup : UIBehaviour { }
    public class VerticalLayoutGroup : LayoutGroup { }
    public class HorizontalLayoutGroup : LayoutGroup { }
    public class GridLayoutGroup : LayoutGroup { }
}
