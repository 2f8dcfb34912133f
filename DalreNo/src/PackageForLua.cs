/*
 * Static helpers for Lua scripts that wrap a layer-masked physics raycast, UTF-8 encoding of a
 * string and plain substring replacement.
 */
using System.Text;
using UnityEngine;

public static class PackageForLua
{
    public static bool RayFunction(Ray ray,out RaycastHit hit,float maxDistance, int layerMask)
    {
        return Physics.Raycast(ray,out hit,maxDistance,layerMask);
    }

    public static byte[] GetBytes(string s)
    {
        return Encoding.UTF8.GetBytes(s);
    }
    public static string Replace(string s, string oldvalue, string newvalue)
    {
        return s.Replace(oldvalue, newvalue);
    }
}
