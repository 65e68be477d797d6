// Stands in for Unity UI (Image, Slider, Button), its pointer events and TextMeshPro's texts.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ForEach(call => call());
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Slider : MonoBehaviour
    {
        private float sliderValue;
        private float max = 1f;

        public float maxValue
        {
            get => max;
            set
            {
                max = value;
                sliderValue = Mathf.Clamp(sliderValue, 0, max);
            }
        }

        public float value
        {
            get => sliderValue;
            // Values are clamped to 0..maxValue, because this stub has no minValue, unlike Unity's
            // Slider.
            set => sliderValue = Mathf.Clamp(value, 0, max);
        }
    }

    public class Button : MonoBehaviour
    {
        [NonSerialized] public readonly Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace TMPro
{
    using UnityEngine;

    [Flags]
    public enum FontStyles
    {
        Normal = 0,
        Bold = 1,
        Italic = 2
    }

    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
        public FontStyles fontStyle;

        public float alpha
        {
            get => color.a;
            set => color.a = value;
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
