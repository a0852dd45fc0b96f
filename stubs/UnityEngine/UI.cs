// Stand-in for the Unity engine's UI: graphics keep their colour and text, selectables their state; nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        [SerializeField] private Color Color = Color.white;

        public virtual Color color { get { return Color; } set { Color = value; } }
    }

    public class Image : Graphic
    {
    }

    public class Text : Graphic
    {
        [SerializeField] private string Content = "";

        public virtual string text { get { return Content; } set { Content = value; } }
    }

    public class Selectable : MonoBehaviour
    {
        [SerializeField] private bool Interactable = true;

        public bool interactable { get { return Interactable; } set { Interactable = value; } }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return OnClick; } }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool IsOn;
        private ToggleEvent OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged { get { return OnValueChanged; } }

        public bool isOn
        {
            get { return IsOn; }
            set
            {
                if (IsOn != value)
                {
                    IsOn = value;
                    OnValueChanged.Invoke(value);
                }
            }
        }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [SerializeField] private string Text = "";
        private SubmitEvent OnEndEdit = new SubmitEvent();

        public string text { get { return Text; } set { Text = value; } }
        public SubmitEvent onEndEdit { get { return OnEndEdit; } }
        /// <summary>
        /// Always false in this stub, unlike Unity, where it reports whether the field has keyboard
        /// focus.
        /// </summary>
        public bool isFocused { get { return false; } }
    }
}
