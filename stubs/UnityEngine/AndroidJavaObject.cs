// Stand-in for UnityEngine (Unity 5.4 API): AndroidJavaObject (no Java here: the phone's plugin class is the device stand-in UnityImplTools, any other class throws on construction).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private UnityImplTools device;

        public AndroidJavaObject(string className, params object[] args)
        {
            // The plugin class "lwm.libs.UnityImplTools" (constructed by ImplUtil and QQUtil) is the
            // device stand-in; any other Java class throws as on a desktop player.
            if (className != UnityImplTools.ClassName)
            {
                throw new Exception("java.lang.ClassNotFoundException: " + className + " (no Java VM on this player)");
            }
            device = new UnityImplTools();
        }

        public void Call(string methodName, params object[] args)
        {
            device.Call(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return (T)device.Call(methodName, args);
        }
    }
}
