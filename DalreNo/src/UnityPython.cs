/*
 * Builds an IronPython engine whose standard output and error streams go through UnityLogWriter to
 * Debug.Log and Debug.LogError. It then loads every assembly already loaded in the current
 * AppDomain that defines a type in a namespace starting with "UnityEngine", so scripts can import
 * Unity types.
 */
using IronPython.Runtime;
using Microsoft.Scripting.Hosting;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

//导入IRON PYTHON模块，构建python引擎
public static class UnityPython
{
    public static ScriptEngine CreateEngine(IDictionary<string, object> options = null)
    {
        ScriptEngine engine = IronPython.Hosting.Python.CreateEngine(options);
        //重定向输出（将默认输出重定向到Unity）
        MemoryStream stOut = new MemoryStream();
        var strmOut = new UnityLogWriter(Debug.Log, stOut);
        engine.Runtime.IO.SetOutput(stOut, strmOut);

        MemoryStream stErr = new MemoryStream();
        var strmErr = new UnityLogWriter(Debug.LogError, stErr);
        engine.Runtime.IO.SetErrorOutput(stErr, strmErr);

        //import assemblies
        foreach (var item in GetAssembliesInNamespace("UnityEngine"))
        {
            engine.Runtime.LoadAssembly(item);
        }

        return engine;
    }

    //导出指定命名空间中的所有类型所在的程序集
    static IEnumerable<Assembly> GetAssembliesInNamespace(string prefix)
    {
        // This is a prefix match, so "UnityEngine.UI" counts too. Distinct leaves one entry per
        // assembly, however many matching types it holds.
        return AppDomain.CurrentDomain.GetAssemblies()
            .SelectMany(t =>
            {
                try
                {
                    return t.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    // Assemblies that load only in part still contribute the types that did load.
                    // The null entries are dropped so that t.Namespace cannot throw.
                    return e.Types.Where(type => type != null).ToArray();
                }
            })
            .Where(t => t.Namespace != null && t.Namespace.StartsWith(prefix))
            .Select(t => t.Assembly)
            .Distinct();
        
    }
}
