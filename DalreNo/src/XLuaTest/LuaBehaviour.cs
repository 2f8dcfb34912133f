namespace XLuaTest
{
    /// <summary>
    /// The time of the last Lua environment Tick, shared by the behaviours that run Lua scripts
    /// (ZMLuaBehaviour) so the environment is ticked about once per interval in all.
    /// </summary>
    public static class LuaBehaviour
    {
        internal static float lastGCTime = 0;
    }
}
