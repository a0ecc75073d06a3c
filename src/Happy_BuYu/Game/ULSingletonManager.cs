/*
 * Keeps one instance per type in a static dictionary, created with the type's parameterless
 * constructor the first time it is asked for. Also wraps Unity's console logging in two instance
 * methods.
 */
using System;
using System.Collections.Generic;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// One shared instance per class, made on first use.
    /// </summary>
    public class ULSingletonManager
    {
        private static readonly Dictionary<Type, object> s_dicInstance = new Dictionary<Type, object>();

        public static T GetInstance<T>() where T : new()
        {
            object instance;
            // Only a miss constructs, so every later call returns the same object and any state in
            // it lives as long as the program.
            if (!s_dicInstance.TryGetValue(typeof(T), out instance))
            {
                instance = new T();
                s_dicInstance[typeof(T)] = instance;
            }
            return (T)instance;
        }
    }

    /// <summary>
    /// 日志
    /// </summary>
    public class LoggerManager
    {
        public void Debug(string strMsg)
        {
            UnityEngine.Debug.Log(strMsg);
        }

        public void ErrorFormat(string strFormat, params object[] args)
        {
            // string.Format runs before logging, so a placeholder index beyond the args throws
            // FormatException rather than logging anything.
            UnityEngine.Debug.LogError(string.Format(strFormat, args));
        }
    }
}
