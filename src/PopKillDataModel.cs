/*
 * Kill pop-up data whose type is always PopType.Kill. It carries the killer and victim names plus
 * resource and sound names, set only in the constructor.
 */
using UnityEngine;

public class PopKillDataModel:PopDataModel
{
    public PopKillDataModel(string key, string killerName, string deadname, string res, string sound)
        : base(key, PopType.Kill)
    {
        KillerName = killerName;
        Deadname = deadname;
        Res = res;
        Sound = sound;
    }

    public string KillerName { get; private set; }

    public string Deadname { get; private set; }

    public string Res { get; private set; }

    public string Sound { get; private set; }
}
