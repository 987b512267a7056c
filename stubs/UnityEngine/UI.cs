// Stand-in for the Unity engine's UI: Text and Image, the members that src/ calls. The console
// shows each change of a visible text.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public Color color = new Color(0, 0, 0);
        string content = "";

        /// <summary>A text that grows goes on along its console line while that line is open.</summary>
        public string text
        {
            get => content;
            set
            {
                if (value == content) return;
                if (alive && gameObject.activeSelf)
                {
                    var shown = ReferenceEquals(Engine.openText, this) && value.StartsWith(content) ? content : "";
                    if (shown == "")
                    {
                        Engine.EndLine();
                        System.Console.Write(name + ": ");
                    }
                    System.Console.Write(value.Substring(shown.Length));
                    Engine.Opened(this);
                }
                content = value;
            }
        }
    }

    public class Image : Component
    {
        public Color color = new Color(1, 1, 1);
    }
}
