// Stand-in for Unity's RectTransform: the Transform of a UI object (AddComponent<RectTransform>() replaces the Transform).
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
