/*
 * Declares an interface with one int add method, a struct pairing an int and a string, and a
 * two-value enum.
 */
using UnityEngine;
using XLua;

namespace Tutorial
{
    [LuaCallCSharp(GenFlag.No)]
    public interface ICalc
    {
        int add(int a, int b);
    }

    public struct Param1
    {
        public int x;
        public string y;
    }

    [LuaCallCSharp(GenFlag.No)]
    public enum TestEnum
    {
        E1,
        E2,
    }
}
