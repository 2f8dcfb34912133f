// Stand-in for xLua's delegate bridging, handing on to NLua: makes a delegate of any type that calls a Lua function.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace XLua
{
    // What a made delegate calls: the Lua function, with the delegate's arguments; the first Lua
    // result is converted to the delegate's return type.
    internal sealed class LuaDelegateTarget
    {
        private readonly LuaEnv env;
        private readonly NLua.LuaFunction function;
        private readonly Type returnType;

        internal LuaDelegateTarget(LuaEnv env, NLua.LuaFunction function, Type returnType)
        {
            this.env = env;
            this.function = function;
            this.returnType = returnType;
        }

        public object Invoke(object[] args)
        {
            object[] results = env.CallFunction(function, args);
            if (returnType == typeof(void))
            {
                return null;
            }

            return env.ConvertTo(results.Length > 0 ? results[0] : null, returnType);
        }
    }

    internal static class LuaDelegateFactory
    {
        private static readonly Dictionary<Type, Func<LuaDelegateTarget, Delegate>> factories =
            new Dictionary<Type, Func<LuaDelegateTarget, Delegate>>();

        private static readonly MethodInfo invokeMethod = typeof(LuaDelegateTarget).GetMethod("Invoke");

        internal static Delegate Make(LuaEnv env, NLua.LuaFunction function, Type delegateType)
        {
            Func<LuaDelegateTarget, Delegate> factory;
            lock (factories)
            {
                if (!factories.TryGetValue(delegateType, out factory))
                {
                    factory = Build(delegateType);
                    factories.Add(delegateType, factory);
                }
            }

            Type returnType = delegateType.GetMethod("Invoke").ReturnType;
            return factory(new LuaDelegateTarget(env, function, returnType));
        }

        // Compiles target => (a, b, ...) => (R)target.Invoke(new object[] { a, b, ... }) once per type.
        private static Func<LuaDelegateTarget, Delegate> Build(Type delegateType)
        {
            MethodInfo invoke = delegateType.GetMethod("Invoke");
            ParameterInfo[] parameters = invoke.GetParameters();
            ParameterExpression target = Expression.Parameter(typeof(LuaDelegateTarget), "target");
            ParameterExpression[] arguments = new ParameterExpression[parameters.Length];
            Expression[] boxed = new Expression[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                if (parameters[i].ParameterType.IsByRef)
                {
                    throw new NotSupportedException("ref/out parameters are not supported in a Lua delegate: " + delegateType);
                }

                arguments[i] = Expression.Parameter(parameters[i].ParameterType, parameters[i].Name);
                boxed[i] = Expression.Convert(arguments[i], typeof(object));
            }

            Expression call = Expression.Call(target, invokeMethod, Expression.NewArrayInit(typeof(object), boxed));
            Expression body = invoke.ReturnType == typeof(void)
                ? (Expression)Expression.Block(typeof(void), call)
                : Expression.Convert(call, invoke.ReturnType);
            LambdaExpression inner = Expression.Lambda(delegateType, body, arguments);
            Expression<Func<LuaDelegateTarget, Delegate>> outer =
                Expression.Lambda<Func<LuaDelegateTarget, Delegate>>(Expression.Convert(inner, typeof(Delegate)), target);
            return outer.Compile();
        }
    }
}
