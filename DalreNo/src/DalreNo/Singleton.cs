/*
 * Provides lazily created shared instances. SingletonMono reuses a scene component of type T, or
 * creates one on a new GameObject, and keeps it across scene loads. SingletonObject constructs a
 * plain T on first access.
 */
using UnityEngine;

namespace DalreNo
{
    public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T self;
        public static T instance
        {
            get
            {
                // Unity reports a destroyed component as null, so a destroyed instance is looked
                // up again or recreated here.
                if (self == null)
                {
                    if (FindObjectsOfType(typeof(T)).Length > 0)
                    {
                        self = FindObjectOfType(typeof(T)) as T;
                    }
                    else
                    {
                        self = new GameObject().AddComponent<T>();
                        // For example, HttpRequest gets the name "(Singleton)DalreNo.HttpRequest".
                        self.name = "(Singleton)" + typeof(T);
                    }
                    DontDestroyOnLoad(self.gameObject);
                }
                return self;
            }
        }
    }

    public class SingletonObject<T> where T : class, new()
    {
        private static T self;

        public static T instance
        {
            get
            {
                if (self == null)
                {
                    self = new T();
                }
                return self;
            }
        }
    }
}
