// Stand-in for Unity's UI (UnityEngine.UI), its events (UnityEngine.Events) and TextMesh Pro (TMPro): widgets keep
// their values; a button's onClick holds listeners; text measures itself with a fixed advance and line height.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    /// <summary>
    /// Invoke calls a copy of the listener list, so a listener that adds or clears listeners during
    /// the call doesn't change who is called this time.
    /// </summary>
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = string.Empty;
    }

    public class Selectable : MonoBehaviour { }

    public class InputField : Selectable
    {
        public string text { get; set; } = string.Empty;
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// Setting value here only stores it, even outside any range; Unity's Slider clamps it to
        /// its minValue and maxValue and raises onValueChanged.
        /// </summary>
        public float value { get; set; }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text { get; set; }
            public Sprite image { get; set; }
        }

        public int value { get; set; }
        public List<OptionData> options { get; set; } = new List<OptionData>();
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class ScrollRect : MonoBehaviour
    {
        public Vector2 velocity { get; set; }
    }
}

namespace TMPro
{
    using UnityEngine;
    using UnityEngine.UI;

    public class TMP_Text : MaskableGraphic
    {
        public const float advance = 25f, lineHeight = 50f;
        public string text { get; set; } = string.Empty;

        /// <summary>
        /// Everything from a &lt; to the next &gt; is dropped before measuring, so
        /// "&lt;u&gt;ab&lt;/u&gt;\ncde" gives width 3 × 25 = 75 and height 2 × 50 = 100; TextMesh
        /// Pro measures the font's real glyphs.
        /// </summary>
        string[] Lines() => Regex.Replace(text ?? string.Empty, "<[^>]*>", "").Split('\n');

        public float preferredWidth
        {
            get
            {
                float w = 0;
                foreach (string line in Lines()) w = Math.Max(w, line.Length * advance);
                return w;
            }
        }

        public float preferredHeight => Lines().Length * lineHeight;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        public string text { get; set; } = string.Empty;
    }
}
