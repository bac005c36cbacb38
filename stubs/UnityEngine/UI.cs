// Stand-in for Unity's UI module (UnityEngine.UI): the Graphic base with its colour, and the
// Image, RawImage and Text components the game reads and writes. Nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition { get; set; }
    }

    public class Text : Graphic
    {
        public virtual string text { get; set; } = "";
    }
}
