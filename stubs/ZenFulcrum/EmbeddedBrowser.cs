// Stand-in for the embedded-browser plug-in: names that only generated xLua delegate signatures use.
namespace ZenFulcrum.EmbeddedBrowser
{
    public class Browser
    {
    }

    public class Door
    {
        public enum OpenState
        {
        }
    }

    public class HUDManager
    {
    }

    public class PlayerInventory
    {
    }

    public class VRBrowserPanel
    {
    }
}
