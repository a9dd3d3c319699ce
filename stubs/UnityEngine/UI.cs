// Stand-in for the Unity engine's UI (UnityEngine.UI): Text, Image (sprite, fillAmount clamped to
// 0..1, raycastTarget, preferredHeight set by the host in place of a layout) and RawImage (texture).
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class Image : Behaviour
    {
        float fill = 1;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get => fill;
            set => fill = value < 0 ? 0 : value > 1 ? 1 : value;
        }

        public bool raycastTarget { get; set; } = true;

        public float preferredHeight { get; set; }
    }

    public class RawImage : Behaviour
    {
        public Texture texture { get; set; }
    }
}
