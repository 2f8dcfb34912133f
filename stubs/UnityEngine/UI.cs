// Stand-in for Unity's uGUI RawImage (draws nothing; holds its texture) and the namespaces whose names the project's files bring in.
namespace UnityEngine.UI
{
    public class RawImage : MonoBehaviour
    {
        public Texture texture { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    // Only `using` lines name this namespace.
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.Playables
{
    // Only `using` lines name this namespace.
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.Assertions
{
    // Only `using` lines name this namespace.
    internal static class NamespaceMarker
    {
    }
}
