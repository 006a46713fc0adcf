// Stand-in for UnityEngine.UI.Image: keeps its sprite, colour and material; nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        [field: SerializeField] public Sprite sprite { get; set; }
        [field: SerializeField] public Color color { get; set; } = Color.white;
        [field: SerializeField] public Material material { get; set; }
        public RectTransform rectTransform => transform as RectTransform;
    }
}
