/// <summary>
/// Builds resource-relative paths by prefixing a name with one of the folder strings declared at
/// the top, so every getter is a plain concatenation: GetGameUIPath("Login") gives "UI/Login". No
/// separator is added or checked, so callers pass a bare name with no leading slash. The prefixes
/// are public static fields rather than constants, so any code can change them, and every getter
/// then uses the new value. GetGameMountPath and GetGameNpcPath both use NPC_PATH, so they resolve
/// into the same folder.
/// </summary>
public class AssetPathUtil
{
    #region 资源路径字符串
    public static string UIPREFAB_PATH = "UI/";
    public static string CONFIG_PATH = "config/";
    public static string NPC_PATH = "npc/";
    public static string PROP_PATH = "prop/";
    public static string ROLE_PATH = "role/";
    public static string AUDIOCLIP_PATH = "audioclip/";
    public static string FX_PATH = "fx/";
    public static string SHADER_PATH = "Shaders/";
    public static string TEXTURE_PATH = "Textures/";
    public static string PREFAB_PATH = "Prefab/";
    #endregion

    #region 获取资源路径方法
    //xmlPath
    public static string GetGameXmlPath(string name)
    {
        return CONFIG_PATH + name;
    }
    //UIPath
    public static string GetGameUIPath(string name)
    {
        return UIPREFAB_PATH + name;
    }
    //npcPath
    public static string GetGameNpcPath(string name)
    {
        return NPC_PATH + name;
    }
    //rolePath
    public static string GetGameRolePath(string name)
    {
        return ROLE_PATH + name;
    }
    //道具路径
    public static string GetGamePropPath(string name)
    {
        return PROP_PATH + name;
    }
    //坐骑路径
    public static string GetGameMountPath(string name)
    {
        return NPC_PATH + name;
    }
    //音效路径
    public static string GetAudioClipPath(string name)
    {
        return AUDIOCLIP_PATH + name;
    }
    //特效
    public static string GetFxPath(string name)
    {
        return FX_PATH + name;
    }
    //shader
    public static string GetShaderPath(string name)
    {
        return SHADER_PATH + name;
    }
    //Texture
    public static string GetTexturePath(string path)
    {
        return TEXTURE_PATH + path;
    }
    //prefab
    public static string GetPrefabPath(string path)
    {
        return PREFAB_PATH + path;
    }
    #endregion
}
