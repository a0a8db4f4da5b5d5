// Stand-in for Unity's UnityEngine.AndroidJavaObject and AndroidJavaClass (outside code, not available here).
// Calls go by reflection to the C# stand-in of the Java class (see AndroidBridge).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;
        internal readonly Type standIn;
        internal readonly object instance;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            standIn = AndroidBridge.Find(className);
            if (standIn == null) AndroidBridge.Missing(className, "<init>");
            else instance = AndroidBridge.Construct(standIn, className, args ?? Array.Empty<object>());
        }

        private protected AndroidJavaObject(string className, Type standIn, object instance)
        {
            this.className = className;
            this.standIn = standIn;
            this.instance = instance;
        }

        internal static AndroidJavaObject Wrap(object value)
        {
            return value as AndroidJavaObject ?? new AndroidJavaObject(AndroidBridge.NameOf(value.GetType()), value.GetType(), value);
        }

        public void Call(string methodName, params object[] args) { AndroidBridge.Invoke(this, methodName, args, false); }
        public T Call<T>(string methodName, params object[] args) { return AndroidBridge.To<T>(AndroidBridge.Invoke(this, methodName, args, false)); }
        public void CallStatic(string methodName, params object[] args) { AndroidBridge.Invoke(this, methodName, args, true); }
        public T CallStatic<T>(string methodName, params object[] args) { return AndroidBridge.To<T>(AndroidBridge.Invoke(this, methodName, args, true)); }
        public T Get<T>(string fieldName) { return AndroidBridge.To<T>(AndroidBridge.GetField(this, fieldName, false)); }
        public T GetStatic<T>(string fieldName) { return AndroidBridge.To<T>(AndroidBridge.GetField(this, fieldName, true)); }

        /// <summary>
        /// Dispose does nothing in this stub, unlike Unity, where it releases the reference to the
        /// Java object.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, AndroidBridge.Find(className), null) { }
    }
}
