// Stand-in for Unity's UI module: the graphics the scripts set, each change written to the log.
namespace UnityEngine.UI
{
    /// <summary>
    /// Graphic derives straight from MonoBehaviour here, where Unity's goes through UIBehaviour,
    /// and it draws nothing.
    /// </summary>
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Image : Graphic
    {
        Sprite current;

        public Sprite sprite
        {
            get { return current; }
            set
            {
                current = value;
                Engine.Write("sprite " + name + " = " + (value == null ? "none" : value.name));
            }
        }
    }

    public class RawImage : Graphic
    {
        Texture current;

        public Texture texture
        {
            get { return current; }
            set
            {
                current = value;
                Engine.Write("texture " + name + " = " + value);
            }
        }
    }

    public class Text : Graphic
    {
        string current = "";

        public Font font;
        public int fontSize = 14;

        public string text
        {
            get { return current; }
            set
            {
                current = value;
                Engine.Write("text " + name + " = \"" + value + "\"");
            }
        }
    }
}
