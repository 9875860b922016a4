// Stand-in for Unity's AndroidJavaObject and AndroidJavaClass: every call goes to the host's native-activity stand-in (Host.androidActivity).
using System;
using System.Globalization;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }

        static T As<T>(object value)
        {
            if (value == null) return default(T);
            if (value is T t) return t;
            if (typeof(T) == typeof(string)) return (T)(object)value.ToString();
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        static object Forward(string methodName, object[] args) { return Host.androidActivity(methodName, args ?? new object[0]); }

        /// <summary>
        /// Every call goes to the host's handler whatever this object's class, unlike Unity, which
        /// invokes the Java method on this object.
        /// </summary>
        public void Call(string methodName, params object[] args) { Forward(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return As<T>(Forward(methodName, args)); }

        // GetStatic<AndroidJavaObject>("currentActivity") is the activity; other fields read as default.
        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject) && fieldName == "currentActivity") return (T)(object)new AndroidJavaObject("android.app.Activity");
            return default(T);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
