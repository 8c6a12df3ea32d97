// Stand-in for Unity UI: the scripts only import its namespace, so one type makes the import resolve.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
    }
}
