// Stand-in for UnityEngine (Unity 5.4 API): AndroidJavaObject (this is a desktop player: constructing one throws).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            // Device stand-in spot: the plugin class "lwm.libs.UnityImplTools" (ImplUtil, QQUtil) is
            // to be answered by a device stand-in in a later task; until then it throws like any
            // other Java class does on a desktop player.
            throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className + " (no Java VM on this player)");
        }

        public void Call(string methodName, params object[] args)
        {
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return default(T);
        }

        public void Dispose()
        {
        }
    }

    public sealed class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }
    }
}
