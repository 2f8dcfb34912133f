// Stand-in for types of the xLua plug-in's examples that the game's generated delegates name: bare declarations.
namespace XLuaTest
{
    public struct MyStruct
    {
    }

    public struct StructTest
    {
    }
}

namespace Tutorial
{
    public class DerivedClass
    {
    }
}
