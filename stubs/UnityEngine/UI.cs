// Stand-in for the engine's UI components (UnityEngine.UI): only the members the scripts use.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }
}
