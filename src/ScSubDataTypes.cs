/// <summary>
/// Defines the records nested inside list replies. Each fill reads its fields from the shared
/// MsgPacket in declaration order, and the parent loops in S2C10002 and the ranking replies call
/// fill once per record on that same packet. A record's read sequence must match the server's
/// layout exactly, because a missing or extra read shifts every later record and any fields read
/// after the list.
/// </summary>
public class S2C10001ServerList : ScSubData
{
    public uint serverId;//服务器id
    public string serverName;//服务器名称
    public string ip;//服务器ip
    public ushort port;//服务器端口
    public uint regionId;//服务器区id 

    public S2C10001ServerList()
    { }

    #region ScSubData 成员

    public override void fill(MsgPacket mp)
    {
        serverId = mp.readUint();
        serverName = mp.readString();
        ip = mp.readString();
        // port is the only ushort in the record; the ids around it are read as uints.
        port = mp.readUshort();
        regionId = mp.readUint();
    }

    public override string ToString()
    {
        return "serverId : " + serverId + ",serverName : " + serverName + ",ip : " + ip + ",port : " + port + ",regionId : " + regionId;
    }

    #endregion
}

public class _GradeRank : ScSubData
{
    public uint rank;
    public uint user_id;
    public string username;
    public byte sex;
    public uint star;
    public uint head;

    public _GradeRank()
    { }

    #region ScSubData 成员

    public override void fill(MsgPacket mp)
    {
        rank = mp.readUint();
        user_id = mp.readUint();
        username = mp.readString();
        sex = mp.readByte();
        star = mp.readUint();
        head = mp.readUint();
    }

    public override string ToString()
    {
        return "rank : " + rank + ",user_id : " + user_id + ",username : " + username + ",sex : " + sex + ",star : "+star+",head : " + head;
    }

    #endregion
}

public class _KillRank : ScSubData
{
    public uint rank;
    public uint user_id;
    public string username;
    public byte sex;
    /// <summary>
    /// value and sum are read as separate uints, value first; S2C25004, S2C25006 and S2C25008 all
    /// parse records in this one layout.
    /// </summary>
    public uint value;
    public uint sum;
    public uint head;

    public _KillRank()
    { }

    #region ScSubData 成员

    public override void fill(MsgPacket mp)
    {
        rank = mp.readUint();
        user_id = mp.readUint();
        username = mp.readString();
        sex = mp.readByte();
        value = mp.readUint();
        sum = mp.readUint();
        head = mp.readUint();
    }

    public override string ToString()
    {
        return "rank : " + rank + ",user_id : " + user_id + ",username : " + username + ",sex : " + sex + ",value : " + value + ",sum : " + sum + ",head : " + head;
    }

    #endregion
}
