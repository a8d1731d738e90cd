// Stand-in for the Unity engine: the UI components (Text, Image, Button, InputField, Slider) as plain state.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        internal override bool needsRectTransform { get { return true; } }

        public virtual Color color { get; set; } = Color.white;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = string.Empty;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class Selectable : MonoBehaviour
    {
        internal override bool needsRectTransform { get { return true; } }

        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
    }

    public class InputField : Selectable
    {
        string current = string.Empty;

        public string text
        {
            get { return current; }
            set { current = value ?? string.Empty; }
        }
    }

    public class Slider : Selectable
    {
        float current;

        public float value
        {
            get { return current; }
            // The value is always clamped to the range 0 to 1. Unity clamps it to the slider's
            // minValue and maxValue and raises onValueChanged.
            set { current = Mathf.Clamp01(value); }
        }
    }
}
