// Stand-in for Unity's UI components Text and InputField (namespace UnityEngine.UI).
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }
}
