// Stand-in for SLua's LuaSvr: sets up a Lua state (MoonSharp) with the [CustomLuaClass] classes and runs the main script.
using System;
using System.Collections.Generic;
using System.Reflection;
using MoonSharp.Interpreter;
using MoonSharp.Interpreter.Interop;

namespace SLua
{
    public class LuaSvr
    {
        public LuaState luaState;

        public LuaSvr()
        {
            luaState = new LuaState();
        }

        /// <summary>
        /// Registers every class marked [CustomLuaClass] in the loaded assemblies as a Lua global of
        /// its type name, reporting progress 0..100 through tick, then calls complete.
        /// </summary>
        public void init(Action<int> tick, Action complete, LuaSvrFlag flag)
        {
            // Objects the registered classes hand back (GameObject, ...) reach the scripts as userdata.
            UserData.RegistrationPolicy = InteropRegistrationPolicy.Automatic;

            List<Type> types = FindCustomLuaClasses();
            if (tick != null)
            {
                tick(0);
            }
            Table globals = luaState.Script.Globals;
            for (int i = 0; i < types.Count; i++)
            {
                Type t = types[i];
                UserData.RegisterType(t);
                globals[t.Name] = UserData.CreateStatic(t);
                if (tick != null)
                {
                    tick((i + 1) * 100 / (types.Count + 1));
                }
            }
            if (tick != null)
            {
                tick(100);
            }
            if (complete != null)
            {
                complete();
            }
        }

        /// <summary>
        /// Loads the main script through LuaState.loaderDelegate and runs it. When the script defines a
        /// global function main, it is called and its result returned; otherwise the chunk's result.
        /// Errors of the loader (a missing file) and of the script reach the caller.
        /// </summary>
        public object start(string main)
        {
            if (main == null)
            {
                return null;
            }
            DynValue result = luaState.doFile(main);
            DynValue mainFunction = luaState.Script.Globals.Get("main");
            if (mainFunction.Type == DataType.Function)
            {
                result = luaState.Script.Call(mainFunction);
            }
            return result == null ? null : result.ToObject();
        }

        static List<Type> FindCustomLuaClasses()
        {
            List<Type> found = new List<Type>();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t != null && t.IsDefined(typeof(CustomLuaClassAttribute), false))
                    {
                        found.Add(t);
                    }
                }
            }
            return found;
        }
    }
}
