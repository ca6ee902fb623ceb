// Stand-in for Unity's UI Toolkit (UnityEngine.UIElements), as far as the debug panel uses it: a tree of elements that hold values and run their callbacks; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.UIElements
{
    /// <summary>
    /// Callbacks registered here are only stored in m_Callbacks. Nothing in this stub ever calls
    /// them. In Unity, the panel's event dispatcher invokes them when a matching event is sent to
    /// the element.
    /// </summary>
    public delegate void EventCallback<in TEventType>(TEventType evt);

    public abstract class EventBase { }

    public abstract class EventBase<T> : EventBase where T : EventBase<T>, new() { }

    public class ClickEvent : EventBase<ClickEvent> { }

    public class MouseDownEvent : EventBase<MouseDownEvent> { }

    public class ChangeEvent<T> : EventBase<ChangeEvent<T>>
    {
        public T newValue { get; set; }
    }

    public interface INotifyValueChanged<T> { }

    public static class INotifyValueChangedExtensions
    {
        public static bool RegisterValueChangedCallback<T>(this INotifyValueChanged<T> control, EventCallback<ChangeEvent<T>> callback)
        {
            if (!(control is VisualElement element)) return false;
            element.RegisterCallback(callback);
            return true;
        }
    }

    /// <summary>A background image style; nothing is drawn, so the sprite is not kept.</summary>
    public struct StyleBackground
    {
        public StyleBackground(Sprite v) { }
    }

    public interface IStyle
    {
        StyleBackground backgroundImage { get; set; }
    }

    public class VisualElement
    {
        private sealed class InlineStyle : IStyle
        {
            public StyleBackground backgroundImage { get; set; }
        }

        private VisualElement m_Parent;
        private List<VisualElement> m_Children = new List<VisualElement>();
        private List<KeyValuePair<Type, Action<EventBase>>> m_Callbacks = new List<KeyValuePair<Type, Action<EventBase>>>();
        private InlineStyle m_Style = new InlineStyle();

        public string name { get; set; }
        public IStyle style => m_Style;

        public IEnumerable<VisualElement> Children() => m_Children.ToArray();

        public void Add(VisualElement child)
        {
            child.m_Parent?.m_Children.Remove(child);
            child.m_Parent = this;
            m_Children.Add(child);
        }

        public void Clear()
        {
            foreach (VisualElement child in m_Children) child.m_Parent = null;
            m_Children.Clear();
        }

        public void RegisterCallback<TEventType>(EventCallback<TEventType> callback) where TEventType : EventBase<TEventType>, new()
        {
            m_Callbacks.Add(new KeyValuePair<Type, Action<EventBase>>(typeof(TEventType), e => callback((TEventType)e)));
        }

        /// <summary>A copy of this element and its children, with no callbacks, as a cloned template gives.</summary>
        internal VisualElement DeepCopy()
        {
            var copy = (VisualElement)MemberwiseClone();
            copy.m_Parent = null;
            copy.m_Children = new List<VisualElement>();
            copy.m_Callbacks = new List<KeyValuePair<Type, Action<EventBase>>>();
            copy.m_Style = new InlineStyle { backgroundImage = m_Style.backgroundImage };
            copy.ClearEvents();
            foreach (VisualElement child in m_Children) copy.Add(child.DeepCopy());
            return copy;
        }

        internal virtual void ClearEvents() { }
    }

    public static class UQueryExtensions
    {
        /// <summary>The first element of type T, the root included, with the given name if one is given.</summary>
        public static T Q<T>(this VisualElement e, string name = null) where T : VisualElement
        {
            if (e is T match && (name == null || e.name == name)) return match;
            foreach (VisualElement child in e.Children())
            {
                T found = child.Q<T>(name);
                if (found != null) return found;
            }
            return null;
        }
    }

    public class TemplateContainer : VisualElement { }

    public class ScrollView : VisualElement { }

    public class GroupBox : VisualElement { }

    public class TextElement : VisualElement
    {
        public virtual string text { get; set; } = "";
    }

    public class Label : TextElement { }

    public class Button : TextElement
    {
        public event Action clicked;

        internal override void ClearEvents() => clicked = null;
    }

    public abstract class BaseField<TValueType> : VisualElement, INotifyValueChanged<TValueType>
    {
        private TValueType m_Value;

        /// <summary>
        /// The value is only stored. Unlike Unity's BaseField, this stub has no value property to
        /// read it back, and no setter that sends a ChangeEvent to the callbacks.
        /// </summary>
        public virtual void SetValueWithoutNotify(TValueType newValue) => m_Value = newValue;
    }

    public class Toggle : BaseField<bool> { }

    public class RadioButtonGroup : BaseField<int>
    {
        public IEnumerable<string> choices { get; set; } = new List<string>();
    }

    /// <summary>A UXML asset. Here the host fills <see cref="template"/> with the elements the file would hold.</summary>
    public class VisualTreeAsset : ScriptableObject
    {
        [NonSerialized] private VisualElement m_Template = new VisualElement();

        public TemplateContainer CloneTree()
        {
            var container = new TemplateContainer();
            CloneTree(container);
            return container;
        }

        public void CloneTree(VisualElement target)
        {
            foreach (VisualElement child in m_Template.Children()) target.Add(child.DeepCopy());
        }
    }

    public class UIDocument : MonoBehaviour
    {
        [SerializeField] private VisualTreeAsset m_VisualTreeAsset;
        [NonSerialized] private VisualElement m_Root;

        /// <summary>The panel's root, built from the tree asset when first asked for.</summary>
        public VisualElement rootVisualElement
        {
            get
            {
                if (m_Root != null) return m_Root;
                m_Root = new TemplateContainer();
                if (m_VisualTreeAsset != null) m_VisualTreeAsset.CloneTree(m_Root);
                return m_Root;
            }
        }
    }
}
