// Stand-in for Unity's UnityEngine.UI (not the real package): the text components that the scripts read and write.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class InputField : MonoBehaviour
    {
        public string text;
    }
}
