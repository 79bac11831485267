// Stand-in for Unity's uGUI (UnityEngine.UI): an Image holds its sprite and shows its name on the host's screen.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        /// <summary>The object's RectTransform, added on first use.</summary>
        public RectTransform rectTransform
        {
            get
            {
                RectTransform rt = GetComponent<RectTransform>();
                return rt != null ? rt : gameObject.AddComponent<RectTransform>();
            }
        }
    }

    public class Image : Graphic, IHostWidget
    {
        public Sprite sprite { get; set; }

        public string HostText() { return sprite != null ? sprite.name : null; }

        public bool HostSet(string value) { return false; }
    }
}
