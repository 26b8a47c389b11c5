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
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// The size is just sizeDelta, as if all anchors met at one point, because this stub has no
        /// anchors; in Unity the rect also grows with the parent when the anchors are apart.
        /// </summary>
        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }

        internal override void CopyValues(Transform _other)
        {
            base.CopyValues(_other);
            if (_other is RectTransform r)
            {
                anchoredPosition = r.anchoredPosition;
                sizeDelta = r.sizeDelta;
                pivot = r.pivot;
            }
        }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 _arg0);

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] private readonly List<UnityAction> m_listeners = new List<UnityAction>();

        public void AddListener(UnityAction _call) { m_listeners.Add(_call); }
        public void RemoveAllListeners() { m_listeners.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction a in m_listeners.ToArray())
                a();
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized] private readonly List<UnityAction<T0>> m_listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> _call) { m_listeners.Add(_call); }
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
    public class BaseEventData { }

    public interface ISelectHandler { void OnSelect(BaseEventData _eventData); }

    public class UIBehaviour : MonoBehaviour { }

    // Garde la sélection et prévient l'objet nouvellement sélectionné
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current;
        [NonSerialized] private GameObject m_selected;

        public GameObject currentSelectedGameObject { get { return m_selected; } }

        protected void OnEnable()
        {
            if (current == null)
                current = this;
        }

        public void SetSelectedGameObject(GameObject _selected)
        {
            if (_selected == m_selected)
                return;
            // Only the newly selected object is told; Unity also sends OnDeselect to the object
            // that loses the selection, which this stub does not do.
            m_selected = _selected;
            if (_selected != null)
            {
                foreach (ISelectHandler h in _selected.GetComponents<ISelectHandler>())
                    h.OnSelect(new BaseEventData());
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    [RequireComponent(typeof(RectTransform))]
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        private float m_fillAmount = 1f;

        public float fillAmount { get { return m_fillAmount; } set { m_fillAmount = Mathf.Clamp01(value); } }
    }

    public class RawImage : Graphic { }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        // Pour l'hôte : le clic d'un joueur ; le pointeur sélectionne le bouton, puis le déclenche
        public void Click()
        {
            // Only the button's own flags are checked here; in Unity a parent CanvasGroup with
            // interactable turned off also makes the button ignore clicks.
            if (isActiveAndEnabled && interactable)
            {
                EventSystem.current?.SetSelectedGameObject(gameObject);
                onClick.Invoke();
            }
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        private float m_value;
        public float minValue;
        public float maxValue = 1f;
        public SliderEvent onValueChanged = new SliderEvent();

        public float value
        {
            get { return m_value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == m_value)
                    return;
                m_value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string _text) { text = _text; }
        }

        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        private int m_value;
        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();

        public int value
        {
            get { return m_value; }
            set
            {
                int v = Mathf.Clamp(value, 0, Mathf.Max(0, options.Count - 1));
                if (v == m_value)
                    return;
                m_value = v;
                onValueChanged.Invoke(v);
            }
        }

        public void AddOptions(List<OptionData> _options) { options.AddRange(_options); }
    }

    public class ScrollRect : UIBehaviour
    {
        public float verticalNormalizedPosition = 1f;
    }

    public class LayoutElement : UIBehaviour
    {
        public float preferredHeight = -1f;
        public float preferredWidth = -1f;
    }
}
