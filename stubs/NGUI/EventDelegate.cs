// Stand-in for NGUI's EventDelegate (a plug-in not shipped here): a call to a C# callback, or to a method
// named on a target (as the Inspector wires it, with its parameters), run by Execute.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [Serializable]
    public class Parameter
    {
        public UnityEngine.Object obj;
        public string field;

        public object value
        {
            get
            {
                if (obj == null || string.IsNullOrEmpty(field))
                {
                    return obj;
                }
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                FieldInfo f = obj.GetType().GetField(field, flags);
                if (f != null)
                {
                    return f.GetValue(obj);
                }
                PropertyInfo p = obj.GetType().GetProperty(field, flags);
                return p != null ? p.GetValue(obj, null) : null;
            }
        }
    }

    public MonoBehaviour target;
    public string methodName;
    public Parameter[] parameters;
    private Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public void Execute()
    {
        if (mCallback != null)
        {
            mCallback();
            return;
        }
        if (target == null || string.IsNullOrEmpty(methodName))
        {
            return;
        }
        MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (method == null)
        {
            Debug.LogError("EventDelegate: " + target.GetType().Name + " has no method " + methodName);
            return;
        }
        int count = method.GetParameters().Length;
        object[] args = new object[count];
        for (int i = 0; i < count && parameters != null && i < parameters.Length; i++)
        {
            args[i] = parameters[i].value;
        }
        method.Invoke(target, args);
    }

    /// <summary>
    /// Unlike NGUI, this stub removes no oneShot delegates after they run; every non-null entry
    /// runs each time.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null)
            {
                del.Execute();
            }
        }
    }

    public static void Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        list.Add(new EventDelegate(callback));
    }
}
