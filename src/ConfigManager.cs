/*
 * Maps each config type to its resource key. On Parse, it loads the XML named by that key and
 * passes the document's Config root node to the type's static Parse method through reflection.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Reflection;
using System.Collections.Generic;

public class ConfigManager : Singleton<ConfigManager>
{
    private Dictionary<string, Type> _cfgTypes;

    public ConfigManager()
    {
        _cfgTypes = new Dictionary<string, Type>();

        RegType<PropConfig>();
        RegType<BuffConfig>();
        RegType<SkillConfig>();
        RegType<RoleConfig>();
        RegType<NameConfig>();
        RegType<LanguageConfig>();
        RegType<KillTipsConfig>();
        RegType<LevelConfig>();
        RegType<UnsafeConfig>();
        RegType<GameConfig>();
        RegType<NetworkErrorTipsConfig>();
        RegType<TechniqueScoreHelpConfig>();
        RegType<GoodsConfig>();
        RegType<SignConfig>();
        RegType<SignAccumulativeAwardCofing>();
        RegType<NoticeConfig>();
        RegType<BombConfig>();
        RegType<RoleFxConfig>();
        RegType<BombFxConfig>();
    }

    public void Parse()
    {
        Singleton<MapConfigMgr>.Instance.Init();
        foreach (var t in _cfgTypes)
        {
            try
            {

                XmlDocument xml = Singleton<GameResMgr>.Instance.GetXmlByName(t.Key.ToString());
                if (xml != null)
                {
                    XmlNode node = xml.SelectSingleNode("Config");
                    t.Value.GetMethod("Parse").Invoke(null, new object[] { node });
                }
            }
            catch (Exception e)
            {
                // A failure in one table is only logged as a warning, and the loop moves on to the
                // next, so one bad table does not stop the rest. A null document skips its type
                // silently.
                Debug.LogWarning(e);
            }
        }
    }

    void RegType<T>()
    {
        Type t = typeof(T);
        // Each registered type must expose a static string field named urlKey, or this line
        // throws. Two types that share a key make Dictionary.Add throw, so keys must be unique.
        _cfgTypes.Add((t.GetField("urlKey").GetValue(null) as string), t);
    }
}
