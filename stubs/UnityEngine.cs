// Stand-in for the Unity engine: the base class of the plugin.
namespace UnityEngine
{
    public class MonoBehaviour { }
}
