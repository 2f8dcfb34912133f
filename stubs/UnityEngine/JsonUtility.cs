// Stand-in for Unity's engine (an engine is not rebuilt): JsonUtility over LitJson for public and [SerializeField] fields of [Serializable] types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using LitJson;
using UnityEngine.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            object result = FromJson(json, typeof(T));
            return result == null ? default(T) : (T)result;
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json) || json.Trim().Trim('\uFEFF').Length == 0)
            {
                return null;
            }
            // Any type gets a new instance here, UnityEngine.Object types included, whereas Unity
            // throws for those and expects FromJsonOverwrite to be used on them instead.
            object target = NewInstance(type);
            Fill(target, Parse(json));
            return target;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null)
            {
                throw new ArgumentNullException("objectToOverwrite");
            }
            if (string.IsNullOrEmpty(json))
            {
                return;
            }
            Fill(objectToOverwrite, Parse(json));
        }

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            StringBuilder sb = new StringBuilder();
            WriteObject(sb, obj, prettyPrint, 0);
            return sb.ToString();
        }

        private static JsonData Parse(string json)
        {
            JsonData data;
            try
            {
                data = JsonMapper.ToObject(json.Trim().Trim('\uFEFF'));
            }
            catch (Exception e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
            if (data == null || !data.IsObject)
            {
                throw new ArgumentException("JSON must represent an object type.");
            }
            return data;
        }

        private static object NewInstance(Type type)
        {
            if (type.IsValueType)
            {
                return Activator.CreateInstance(type);
            }
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(type, true);
            }
            return FormatterServices.GetUninitializedObject(type);
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                return Cloner.SerializedFields(type);
            }
            List<FieldInfo> result = new List<FieldInfo>();
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (Cloner.IsSerializedField(f))
                    {
                        result.Add(f);
                    }
                }
            }
            return result;
        }

        private static bool IsSerializableClass(Type t)
        {
            return (t.IsClass || (t.IsValueType && !t.IsPrimitive && !t.IsEnum)) && t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        // Supported field types: primitives, string, enum, [Serializable] class/struct, and 1-D arrays or Lists of those.
        private static bool Supported(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal))
            {
                return true;
            }
            if (t.IsArray)
            {
                return allowCollection && t.GetArrayRank() == 1 && Supported(t.GetElementType(), false);
            }
            if (IsList(t))
            {
                return allowCollection && Supported(t.GetGenericArguments()[0], false);
            }
            return IsSerializableClass(t) && !typeof(Object).IsAssignableFrom(t);
        }

        private static void Fill(object target, JsonData data)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (!Supported(f.FieldType, true))
                {
                    continue;
                }
                JsonData value = null;
                bool found = data.ContainsKey(f.Name);
                if (found)
                {
                    value = data[f.Name];
                }
                else
                {
                    foreach (FormerlySerializedAsAttribute former in f.GetCustomAttributes(typeof(FormerlySerializedAsAttribute), false))
                    {
                        if (data.ContainsKey(former.oldName))
                        {
                            found = true;
                            value = data[former.oldName];
                            break;
                        }
                    }
                }
                if (found)
                {
                    object current = f.GetValue(target);
                    f.SetValue(target, Convert(value, f.FieldType, current));
                }
            }
        }

        private static object Convert(JsonData value, Type type, object current)
        {
            if (value == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type == typeof(string))
            {
                if (value.IsString)
                {
                    return (string)value;
                }
                return value.IsObject || value.IsArray ? null : Scalar(value).ToString(CultureInfo.InvariantCulture);
            }
            if (type == typeof(bool))
            {
                if (value.IsBoolean)
                {
                    return (bool)value;
                }
                return Scalar(value) != 0.0;
            }
            if (type.IsEnum)
            {
                if (value.IsString)
                {
                    try
                    {
                        return Enum.Parse(type, (string)value, true);
                    }
                    catch (ArgumentException)
                    {
                        return Enum.ToObject(type, 0);
                    }
                }
                return Enum.ToObject(type, (long)Scalar(value));
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                if (type == typeof(char))
                {
                    return value.IsString && ((string)value).Length > 0 ? ((string)value)[0] : (char)Scalar(value);
                }
                return System.Convert.ChangeType(Scalar(value), type, CultureInfo.InvariantCulture);
            }
            if (type.IsArray || IsList(type))
            {
                if (!value.IsArray)
                {
                    return current;
                }
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList list = type.IsArray ? (IList)Array.CreateInstance(element, value.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < value.Count; i++)
                {
                    object item = Convert(value[i], element, null);
                    if (type.IsArray)
                    {
                        list[i] = item;
                    }
                    else
                    {
                        list.Add(item);
                    }
                }
                return list;
            }
            if (!value.IsObject)
            {
                return current;
            }
            object instance = current ?? NewInstance(type);
            Fill(instance, value);
            return instance;
        }

        // Numbers may arrive as JSON numbers or as strings holding numbers.
        private static double Scalar(JsonData value)
        {
            if (value.IsInt)
            {
                return (int)value;
            }
            if (value.IsLong)
            {
                return (long)value;
            }
            if (value.IsDouble)
            {
                return (double)value;
            }
            if (value.IsBoolean)
            {
                return (bool)value ? 1.0 : 0.0;
            }
            if (value.IsString)
            {
                double d;
                return double.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0.0;
            }
            return 0.0;
        }

        private static void NewLine(StringBuilder sb, bool pretty, int depth)
        {
            if (pretty)
            {
                sb.Append('\n').Append(' ', depth * 4);
            }
        }

        private static void WriteObject(StringBuilder sb, object obj, bool pretty, int depth)
        {
            sb.Append('{');
            bool first = true;
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (!Supported(f.FieldType, true) && !typeof(Object).IsAssignableFrom(f.FieldType))
                {
                    continue;
                }
                if (!first)
                {
                    sb.Append(',');
                }
                first = false;
                NewLine(sb, pretty, depth + 1);
                WriteString(sb, f.Name);
                sb.Append(pretty ? ": " : ":");
                WriteValue(sb, f.GetValue(obj), f.FieldType, pretty, depth + 1);
            }
            if (!first)
            {
                NewLine(sb, pretty, depth);
            }
            sb.Append('}');
        }

        private static void WriteValue(StringBuilder sb, object value, Type type, bool pretty, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                Object o = value as Object;
                sb.Append("{\"instanceID\":").Append(o != null ? o.GetInstanceID() : 0).Append('}');
            }
            else if (type == typeof(string))
            {
                WriteString(sb, (string)value ?? "");
            }
            else if (type == typeof(bool))
            {
                sb.Append((bool)value ? "true" : "false");
            }
            else if (type.IsEnum)
            {
                sb.Append(System.Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
            }
            else if (type == typeof(float))
            {
                sb.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
            }
            else if (type == typeof(double))
            {
                sb.Append(((double)value).ToString("R", CultureInfo.InvariantCulture));
            }
            else if (type == typeof(char))
            {
                sb.Append((int)(char)value);
            }
            else if (type.IsPrimitive || type == typeof(decimal))
            {
                sb.Append(System.Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            else if (type.IsArray || IsList(type))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                sb.Append('[');
                IList list = value as IList;
                if (list != null && list.Count > 0)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (i > 0)
                        {
                            sb.Append(',');
                        }
                        NewLine(sb, pretty, depth + 1);
                        WriteValue(sb, list[i], element, pretty, depth + 1);
                    }
                    NewLine(sb, pretty, depth);
                }
                sb.Append(']');
            }
            else if (depth > 10)
            {
                sb.Append("{}");
            }
            else
            {
                WriteObject(sb, value ?? NewInstance(type), pretty, depth);
            }
        }

        private static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"':
                        sb.Append("\\\"");
                        break;
                    case '\\':
                        sb.Append("\\\\");
                        break;
                    case '\n':
                        sb.Append("\\n");
                        break;
                    case '\r':
                        sb.Append("\\r");
                        break;
                    case '\t':
                        sb.Append("\\t");
                        break;
                    case '\b':
                        sb.Append("\\b");
                        break;
                    case '\f':
                        sb.Append("\\f");
                        break;
                    default:
                        if (c < 0x20)
                        {
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            sb.Append('"');
        }
    }
}
