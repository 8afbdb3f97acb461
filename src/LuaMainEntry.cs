/*
 * Boots the SLua runtime when the component starts and runs the main Lua script once
 * initialisation completes. Script files are read from Resources/Lua under the data path.
 */
using System.IO;
using UnityEngine;
 
public class LuaMainEntry : MonoBehaviour
{
 
    SLua.LuaSvr luaSvr;
    int progress;
 
    void Start()
    {
        // Installed before the server is created, so script loads go through the file reader
        // below.
        SLua.LuaState.loaderDelegate = LoadLuaFileCallBack;
        luaSvr = new SLua.LuaSvr();
        luaSvr.init(TickCallBack, InitCompleted, SLua.LuaSvrFlag.LSF_BASIC);
    }
 
    void TickCallBack(int p)
    {
        progress = p;
    }
 
    void InitCompleted()
    {
        luaSvr.start("myMain.lua");
    }
 
    public byte[] LoadLuaFileCallBack(string fn)
    {
        string path = Path.Combine(Path.Combine(Application.dataPath, "Resources/Lua"), fn);
        Debug.Log(path);
        // If the file is missing, File.Open throws.
        FileStream file = File.Open(path, FileMode.Open);
        long fileLength = file.Length;
        byte[] bs = new byte[fileLength];
        file.Read(bs, 0, bs.Length);
        file.Close();
        return bs;
    }
}
