// Stand-in for UnityEngine.UI.ScrollRect: the scroll position as normalized values.
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        [field: SerializeField] public float horizontalNormalizedPosition { get; set; }
        [field: SerializeField] public float verticalNormalizedPosition { get; set; }
    }
}
