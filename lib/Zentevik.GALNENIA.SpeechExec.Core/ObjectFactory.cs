using System;
using System.Collections.Generic;
using System.Reflection;

namespace Zentevik.GALNENIA.SpeechExec.Core
{
    /// <summary>
    /// The process-wide instance registry. A registered or kept instance is always handed out for its type;
    /// otherwise the factory creates the object: asked with true it keeps it for later calls (as the callers use the flag,
    /// whatever its name says), asked with false it creates one anew in each call.
    /// </summary>
    public static class ObjectFactory
    {
        private static readonly object s_lock = new object();
        private static readonly Dictionary<Type, object> s_instances = new Dictionary<Type, object>();

        public static T GetInstance<T>()
        {
            return GetInstance<T>(true);
        }

        /// <summary>An object built from constructor arguments is built anew in each call (unless an instance is registered).</summary>
        public static T GetInstance<T>(params object[] args)
        {
            return GetInstance<T>(false, args);
        }

        public static T GetInstance<T>(bool generateNewObjectInEachCall, params object[] args)
        {
            return (T)GetInstance(typeof(T), typeof(T), generateNewObjectInEachCall, args);
        }

        public static TInterface GetInstance<TInterface, TImplementation>(params object[] args) where TImplementation : TInterface
        {
            return GetInstance<TInterface, TImplementation>(true, args);
        }

        public static TInterface GetInstance<TInterface, TImplementation>(bool generateNewObjectInEachCall, params object[] args) where TImplementation : TInterface
        {
            return (TInterface)GetInstance(typeof(TInterface), typeof(TImplementation), generateNewObjectInEachCall, args);
        }

        public static bool ContainsInstance<T>()
        {
            lock (s_lock)
            {
                return s_instances.ContainsKey(typeof(T));
            }
        }

        public static void RegisterInstance<T>(T instance)
        {
            RegisterInstance(typeof(T), instance);
        }

        public static void RegisterInstance(Type type, object instance)
        {
            if (type == null)
                throw new ArgumentNullException("type");
            if (instance != null && !type.IsInstanceOfType(instance))
                throw new ArgumentException(string.Format("The instance is not of type {0}", type));
            lock (s_lock)
            {
                s_instances[type] = instance;
            }
        }

        public static void UnregisterInstance(Type type)
        {
            lock (s_lock)
            {
                s_instances.Remove(type);
            }
        }

        /// <summary>Removes the given instance under every type it is registered for.</summary>
        public static void UnregisterInstance(object instance)
        {
            if (instance is Type)
            {
                UnregisterInstance((Type)instance);
                return;
            }
            lock (s_lock)
            {
                List<Type> keys = new List<Type>();
                foreach (KeyValuePair<Type, object> pair in s_instances)
                {
                    if (ReferenceEquals(pair.Value, instance))
                        keys.Add(pair.Key);
                }
                keys.ForEach(key => s_instances.Remove(key));
            }
        }

        private static object GetInstance(Type key, Type implementation, bool generateNewObjectInEachCall, object[] args)
        {
            lock (s_lock)
            {
                object instance;
                if (s_instances.TryGetValue(key, out instance))
                    return instance;
                if (!generateNewObjectInEachCall)
                    return Create(implementation, args);
                instance = Create(implementation, args);
                s_instances[key] = instance;
                return instance;
            }
        }

        private static object Create(Type type, object[] args)
        {
            return Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args ?? new object[0], null);
        }
    }
}
