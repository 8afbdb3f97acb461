// Stand-in for SLua's LuaState: the static loader through which scripts are read, and the MoonSharp script that runs them.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using MoonSharp.Interpreter;
using MoonSharp.Interpreter.Loaders;
using MoonSharp.Interpreter.Platforms;

namespace SLua
{
    public class LuaState
    {
        /// <summary>
        /// Returns the bytes of a script by file name (as given to LuaSvr.start, or the module name of
        /// require with ".lua" added).
        /// </summary>
        public delegate byte[] LoaderDelegate(string fn);

        public static LoaderDelegate loaderDelegate;

        readonly Script script;

        /// <summary>
        /// MoonSharp takes the UnityEngine stand-in for a Unity player: it would limit the io/os
        /// libraries and write a failed Unity-resource loader to the console while it sets itself
        /// up. The full .NET platform is used instead, and that start-up output is dropped.
        /// </summary>
        static LuaState()
        {
            TextWriter savedOut = Console.Out;
            TextWriter savedError = Console.Error;
            Console.SetOut(TextWriter.Null);
            Console.SetError(TextWriter.Null);
            try
            {
                RuntimeHelpers.RunClassConstructor(typeof(Script).TypeHandle);
            }
            finally
            {
                Console.SetOut(savedOut);
                Console.SetError(savedError);
            }
            Script.GlobalOptions.Platform = new StandardPlatformAccessor();
            Script.DefaultOptions.ScriptLoader = new DelegateScriptLoader();
        }

        public LuaState()
        {
            script = new Script(CoreModules.Preset_Complete);
            script.Options.ScriptLoader = new DelegateScriptLoader();
            script.Options.DebugPrint = s => UnityEngine.Debug.Log(s);
        }

        public Script Script
        {
            get { return script; }
        }

        /// <summary>
        /// Reads the file through loaderDelegate and runs it; returns what the chunk returns.
        /// </summary>
        public DynValue doFile(string fn)
        {
            string code = LoadText(fn);
            return script.DoString(code, null, fn);
        }

        internal static string LoadText(string fn)
        {
            if (loaderDelegate == null)
            {
                throw new InvalidOperationException("LuaState.loaderDelegate is not set; cannot load " + fn);
            }
            byte[] bytes = loaderDelegate(fn);
            if (bytes == null)
            {
                throw new ScriptRuntimeException("cannot load " + fn);
            }
            string text = Encoding.UTF8.GetString(bytes);
            if (text.Length > 0 && text[0] == '\uFEFF')
            {
                text = text.Substring(1);
            }
            return text;
        }

        /// <summary>
        /// Lets require read modules through loaderDelegate: "a.b" is the file "a/b.lua".
        /// </summary>
        class DelegateScriptLoader : ScriptLoaderBase
        {
            public override string ResolveModuleName(string modname, Table globalContext)
            {
                if (modname.EndsWith(".lua", StringComparison.Ordinal))
                {
                    return modname;
                }
                return modname.Replace('.', '/') + ".lua";
            }

            public override bool ScriptFileExists(string name)
            {
                return loaderDelegate != null;
            }

            public override object LoadFile(string file, Table globalContext)
            {
                return LoadText(file);
            }
        }
    }
}
