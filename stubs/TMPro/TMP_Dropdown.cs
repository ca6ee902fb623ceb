// Stand-in for TextMesh Pro's dropdown (TMPro): its options and the chosen index.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;

            public string text
            {
                get => m_Text;
                set => m_Text = value;
            }
        }

        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private int m_Value;

        public List<OptionData> options
        {
            get => m_Options;
            set => m_Options = value;
        }

        /// <summary>The chosen index, kept within the options.</summary>
        public int value
        {
            get => m_Value;
            set
            {
                if (value == m_Value || m_Options.Count == 0) return;
                // Unlike TextMesh Pro, setting the value here raises no onValueChanged event and
                // refreshes no shown caption.
                m_Value = Math.Max(0, Math.Min(value, m_Options.Count - 1));
            }
        }
    }
}
