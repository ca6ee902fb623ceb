// Stand-in for TextMesh Pro's input field and its validator (TMPro): text, character limit, validation of typed characters, focus and edit events.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    [Serializable]
    public abstract class TMP_InputValidator : ScriptableObject
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }

    public class TMP_InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] private string m_Text = "";
        [SerializeField] private int m_CharacterLimit;
        [SerializeField] private Graphic m_Placeholder;
        [SerializeField] private TMP_InputValidator m_InputValidator;
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [NonSerialized] private bool m_Focused;

        public string text
        {
            get => m_Text;
            set => SetText(value, true);
        }

        /// <summary>0 means no limit.</summary>
        public int characterLimit
        {
            get => m_CharacterLimit;
            set => m_CharacterLimit = Math.Max(0, value);
        }

        public Graphic placeholder
        {
            get => m_Placeholder;
            set => m_Placeholder = value;
        }

        public TMP_InputValidator inputValidator
        {
            get => m_InputValidator;
            set => m_InputValidator = value;
        }

        public SubmitEvent onEndEdit
        {
            get => m_OnEndEdit;
            set => m_OnEndEdit = value;
        }

        public void SetTextWithoutNotify(string input) => SetText(input, false);

        private void SetText(string value, bool sendCallback)
        {
            string v = value ?? "";
            if (m_CharacterLimit > 0 && v.Length > m_CharacterLimit) v = v.Substring(0, m_CharacterLimit);
            if (v == m_Text) return;
            m_Text = v;
            if (sendCallback) m_OnValueChanged.Invoke(m_Text);
        }

        /// <summary>Types the characters one by one, each through the limit and the validator.</summary>
        public void Append(string input)
        {
            foreach (char c in input) Append(c);
        }

        /// <summary>Types one character at the end: refused at the limit; a validator may rewrite the text or reject the character with '\0'.</summary>
        public void Append(char input)
        {
            if (!IsInteractable()) return;
            if (m_CharacterLimit > 0 && m_Text.Length >= m_CharacterLimit) return;
            if (m_InputValidator == null)
            {
                SetText(m_Text + input, true);
                return;
            }
            string t = m_Text;
            int pos = t.Length;
            if (m_InputValidator.Validate(ref t, ref pos, input) == '\0') return;
            SetText(t, true);
        }

        public void ActivateInputField()
        {
            if (IsActive() && IsInteractable()) m_Focused = true;
        }

        /// <summary>Ends editing: a focused field loses focus and reports its text through onEndEdit.</summary>
        public void DeactivateInputField()
        {
            if (!m_Focused) return;
            m_Focused = false;
            m_OnEndEdit.Invoke(m_Text);
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
        }
    }
}
