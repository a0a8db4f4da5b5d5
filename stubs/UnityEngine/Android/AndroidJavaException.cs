// Stand-in for Unity's UnityEngine.AndroidJavaException (outside code, not available here).
using System;

namespace UnityEngine
{
    public sealed class AndroidJavaException : Exception
    {
        internal AndroidJavaException(string message, Exception inner) : base(message, inner) { }
    }
}
