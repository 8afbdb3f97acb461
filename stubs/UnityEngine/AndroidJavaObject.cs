// Stand-in for UnityEngine (Unity 5.4 API): AndroidJavaObject (a desktop player has no Java: constructing one throws).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            // Device stand-in spot: the plugin class "lwm.libs.UnityImplTools" (constructed by
            // ImplUtil and QQUtil) is to be answered by a device stand-in in a later task; until
            // then it throws like any other Java class does on a desktop player.
            throw new Exception("java.lang.ClassNotFoundException: " + className + " (no Java VM on this player)");
        }

        public void Call(string methodName, params object[] args)
        {
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return default(T);
        }
    }
}
