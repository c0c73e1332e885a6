// Stands in for UnityEngine.UI: Button (a click is onClick.Invoke()), Text, Image.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// No interactable flag here; Unity's Button ignores clicks while not interactable.
    /// </summary>
    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        [SerializeField] private float m_FillAmount = 1;

        public float fillAmount
        {
            get => m_FillAmount;
            set => m_FillAmount = System.Math.Clamp(value, 0f, 1f);
        }

        public RectTransform rectTransform => transform as RectTransform;
    }
}
