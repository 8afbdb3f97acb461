/*
 * Exposes UI prefab lookup by name to Lua scripts through SLua.
 */
using SLua;
using UnityEngine;
 
[CustomLuaClass]
public class MyLuaAPI
{
    public static UnityEngine.GameObject GetUIPrefabByName(string name)
    {
        return Singleton<GameResMgr>.Instance.GetUIPrefabByName(name);
    }
}
