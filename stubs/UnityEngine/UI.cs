// Stand-in for the Unity engine's events, UI widgets (Button, Slider, Image) and pointer events:
// they hold their state and call their listeners; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEventBase
    {
        internal List<Delegate> oyentes = new List<Delegate>();

        // A copy whose listeners bound to a cloned component call that clone.
        internal UnityEventBase Clonar(Func<object, object> mapear)
        {
            var copia = (UnityEventBase)MemberwiseClone();
            copia.oyentes = oyentes.Select(d => mapear(d.Target) is object nuevo && !ReferenceEquals(nuevo, d.Target)
                ? Delegate.CreateDelegate(d.GetType(), nuevo, d.Method) : d).ToList();
            return copia;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => oyentes.Add(call);
        public void Invoke() => oyentes.Cast<UnityAction>().ToList().ForEach(a => a());
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => oyentes.Add(call);
        public void Invoke(T0 arg0) => oyentes.Cast<UnityAction<T0>>().ToList().ForEach(a => a(arg0));
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public enum InputButton { Left, Right, Middle }
        public InputButton button;
    }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}

namespace UnityEngine.UIElements { }

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && interactable && isActiveAndEnabled) onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// These are plain fields in this stub, so changing the range never re-clamps value;
        /// Unity's Slider re-clamps the value when they change.
        /// </summary>
        public float minValue, maxValue = 1;
        [SerializeField] float valor;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => valor;
            set
            {
                float nuevo = Mathf.Clamp(value, minValue, maxValue);
                if (nuevo == valor) return;
                valor = nuevo;
                onValueChanged.Invoke(nuevo);
            }
        }
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}
