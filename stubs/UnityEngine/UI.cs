// Stand-in for the Unity engine: UnityEvent, the pointer events, EventTrigger and the UI
// components (Text, Image, Button, Slider). Nothing is drawn; the host reads the components and
// sends the events a player's mouse would. Unity cannot run here, so this plain library takes its
// place.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    // A call wired in the scene: a method by name on a target object, with an optional fixed argument.
    [Serializable]
    class PersistentCall
    {
        [SerializeField] internal Object target;
        [SerializeField] internal string methodName;
        [SerializeField] internal object argument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        // What the editor's inspector wires; an instantiated copy calls the copied target.
        public void AddPersistentListener(Object target, string methodName, object argument = null) =>
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });

        protected void InvokePersistent(object[] eventArgs)
        {
            foreach (var call in m_PersistentCalls.ToArray())
            {
                if (!call.target) continue;
                var candidates = call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .Where(m => m.Name == call.methodName).ToList();
                object[] args = null;
                MethodInfo method = null;
                if (call.argument != null)
                {
                    method = candidates.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(call.argument));
                    args = new[] { call.argument };
                }
                if (method == null && eventArgs.Length > 0)
                {
                    method = candidates.FirstOrDefault(m => m.GetParameters().Length == eventArgs.Length
                        && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(eventArgs.Select(a => a?.GetType() ?? typeof(object)), new Assignable()));
                    args = eventArgs;
                }
                if (method == null)
                {
                    method = candidates.FirstOrDefault(m => m.GetParameters().Length == 0);
                    args = null;
                }
                if (method == null) throw new MissingMethodException(call.target.GetType().Name, call.methodName);
                try { method.Invoke(call.target, args); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }

        class Assignable : IEqualityComparer<Type>
        {
            public bool Equals(Type parameter, Type argument) => parameter.IsAssignableFrom(argument) || argument == typeof(object);
            public int GetHashCode(Type t) => 0;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void Invoke() => InvokePersistent(Array.Empty<object>());
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0) => InvokePersistent(new object[] { arg0 });
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        /// <summary>
        /// There is no setter and nothing assigns it here, so it is always null; Unity returns the
        /// active EventSystem.
        /// </summary>
        public static EventSystem current { get; }
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped in this stub; Unity's event data keeps it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class UIBehaviour : MonoBehaviour { }

    /// <summary>
    /// Only pointer down and up exist in this stub, so EventTrigger answers just those two; Unity's
    /// EventTrigger also handles enter, exit, click, drag, scroll and more.
    /// </summary>
    public enum EventTriggerType { PointerDown, PointerUp }

    // Calls what the scene wired for each pointer event on this object.
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        void Execute(EventTriggerType id, BaseEventData data)
        {
            foreach (var e in triggers.ToArray()) if (e.eventID == id) e.callback.Invoke(data);
        }

        public void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);
        public void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set => m_Color = value; }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value; }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    [Serializable]
    public struct ColorBlock
    {
        /// <summary>
        /// This stub keeps only normalColor; Unity's ColorBlock also holds highlighted, pressed,
        /// selected and disabled colours, a colour multiplier and a fade duration.
        /// </summary>
        public Color normalColor;
        public static ColorBlock defaultColorBlock => new ColorBlock { normalColor = Color.white };
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        [SerializeField] ColorBlock m_Colors = ColorBlock.defaultColorBlock;
        [SerializeField] Graphic m_TargetGraphic;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public ColorBlock colors { get => m_Colors; set => m_Colors = value; }
        public Image image { get => m_TargetGraphic as Image; set => m_TargetGraphic = value; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick => m_OnClick;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && isActiveAndEnabled) m_OnClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] float m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged => m_OnValueChanged;
        public float value
        {
            get => m_Value;
            set
            {
                float v = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                if (v == m_Value) return;
                m_Value = v;
                m_OnValueChanged.Invoke(v);
            }
        }
    }
}
