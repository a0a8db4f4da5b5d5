// Stand-in for Unity's UnityEngine.AndroidJavaProxy (outside code, not available here): a C# object implementing a
// Java interface; stand-ins call it back with Invoke(name, args), which runs the proxy's own method of that name.
namespace UnityEngine
{
    public class AndroidJavaProxy
    {
        public readonly AndroidJavaClass javaInterface;

        public AndroidJavaProxy(string javaInterface) { this.javaInterface = new AndroidJavaClass(javaInterface); }

        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            var result = AndroidBridge.InvokeProxy(this, methodName, args);
            return result == null ? null : AndroidJavaObject.Wrap(result);
        }
    }
}
