/*
 * Lists the delegate and other types XLua must generate C#-to-Lua adapters for, so Lua functions
 * can be stored in them.
 */
using XLua;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace DalreNo
{
    public static class CSharpCallLuaList
    {
        /// <summary>
        /// A delegate type must be listed here before Lua can hand a function to C# code expecting
        /// that type.
        /// </summary>
        [CSharpCallLua]
        public static List<System.Type> csharpCallLuaList = new List<System.Type>()
        {
            typeof(UnityAction<GameObject>),
            typeof(UnityAction<GameObject, bool>),
            typeof(UnityAction<GameObject, Vector2>),
            typeof(UnityAction<float>),
            typeof(UnityAction),
            typeof(HttpRequest),
            typeof(UnityAction<bool>),
            typeof(System.Func<bool>),
            typeof(System.Func<long>),
            typeof(System.Func<float, float, float>)
        };
    }
}
