/*
 * Defines the server-to-client replies. Each passes its command ID to ScBase and overrides fill to
 * read its fields from a MsgPacket in the exact order the server wrote them. Lists arrive as a
 * short count followed by that many records, and each record is parsed by the fill of its own
 * ScSubData type. The class names match the strings Commands maps by ID.
 */
using System.Collections.Generic;

public class S2C10002 : ScBase
{
    public byte retCode;
    public uint user_id;
    public uint star;
    public uint head;

    /// <summary>
    /// Holds the server-list length read in fill; it is only needed for that loop.
    /// </summary>
    private short count;

    public List<S2C10001ServerList> serverList = new List<S2C10001ServerList>();

    public S2C10002()
        : base(10002)
    { }

    /// <summary>
    /// Read order: a retCode byte, a user_id uint, a short count and that many server records, then
    /// star and head as uints. Because star and head follow the list, a record read with the wrong
    /// size misplaces them.
    /// </summary>
    public override void fill(MsgPacket mp)
    {
           retCode = mp.readByte();
           user_id = mp.readUint();

           // Clearing first means a reused instance holds only the latest reply; without it a
           // second reply would append to the first list.
           serverList.Clear();
           // A short: a negative value makes the loop run zero times and leaves the list empty,
           // the same as 0.
           count = mp.readShort();
           // Example: count 2 reads two S2C10001ServerList records of uint, string, string, ushort
           // and uint each before star is read.
           for (int i = 0; i < count; i++)
           {
               S2C10001ServerList data = new S2C10001ServerList();
               data.fill(mp);

               serverList.Add(data);
           }

           star = mp.readUint();
            head = mp.readUint();
    }

    public override string ToString()
    {
        return "retCode " + retCode + ",serverList count : " + serverList.Count + ",star : " + star + ",head : " + head;
    }
}

public class S2C10010 : ScBase
{
    public byte retCode;
    public byte continueLast;
    public string nickname;

    private short count;

    public S2C10010()
        : base(10010)
    { }

    public override void fill(MsgPacket mp)
    {
        retCode = mp.readByte();
        continueLast = mp.readByte();
        nickname = mp.readString();
    }

    public override string ToString()
    {
        return "retCode " + retCode + ",continueLast : " + continueLast + ",nickname : " + nickname;
    }
}

public class S2C10011 : ScBase
{
    public S2C10011()
        : base(10011)
    { }

    /// <summary>
    /// The reply has no body to read, so fill leaves the packet untouched and the class declares no
    /// fields.
    /// </summary>
    public override void fill(MsgPacket mp)
    {

    }
}

public class S2C10100 : ScBase
{
    public byte retCode;

    private short count;

    public S2C10100()
        : base(10100)
    { }

    public override void fill(MsgPacket mp)
    {
        // Reads a single byte; any further bytes in the packet are left unread here.
        retCode = mp.readByte();
    }

    public override string ToString()
    {
        return "retCode " + retCode;
    }
}


public class S2C25002 : ScBase
{
    private short count;

    /// <summary>
    /// fill only appends and never clears this list, so each reply needs a fresh instance or the
    /// entries of two replies combine.
    /// </summary>
    public List<_GradeRank> grandRanks = new List<_GradeRank>();

    public S2C25002()
        : base(25002)
    { }

    public override void fill(MsgPacket mp)
    {
        // Example: a count of 3 reads three _GradeRank records of six fields each, from rank to
        // head, and the list ends with three entries.
        count = mp.readShort();
        for (int i = 0; i < count; i++)
        {
            _GradeRank data = new _GradeRank();
            data.fill(mp);

            grandRanks.Add(data);
        }
    }

    public override string ToString()
    {
        return "grandRanks count : " + grandRanks.Count;
    }
}
public class S2C25004 : ScBase
{
    private short count;

    /// <summary>
    /// S2C25006 and S2C25008 parse the same _KillRank layout; the three replies differ only in
    /// their command ID.
    /// </summary>
    public List<_KillRank> killRanks = new List<_KillRank>();

    public S2C25004()
        : base(25004)
    { }

    public override void fill(MsgPacket mp)
    {
        // A count of 0 or less leaves killRanks unchanged.
        count = mp.readShort();
        for (int i = 0; i < count; i++)
        {
            _KillRank data = new _KillRank();
            data.fill(mp);

            killRanks.Add(data);
        }
    }

    public override string ToString()
    {
        return "killRanks count : " + killRanks.Count;
    }
}
public class S2C25006 : ScBase
{
    private short count;

    public List<_KillRank> killRanks = new List<_KillRank>();

    public S2C25006()
        : base(25006)
    { }

    public override void fill(MsgPacket mp)
    {
        // Same layout as S2C25004: a short count, then _KillRank records appended without
        // clearing.
        count = mp.readShort();
        for (int i = 0; i < count; i++)
        {
            _KillRank data = new _KillRank();
            data.fill(mp);

            killRanks.Add(data);
        }
    }

    public override string ToString()
    {
        return "killRanks count : " + killRanks.Count;
    }
}
public class S2C25008 : ScBase
{
    private short count;

    public List<_KillRank> killRanks = new List<_KillRank>();

    public S2C25008()
        : base(25008)
    { }

    public override void fill(MsgPacket mp)
    {
        // Entries are kept in the order the server sent them; nothing here sorts them.
        count = mp.readShort();
        for (int i = 0; i < count; i++)
        {
            _KillRank data = new _KillRank();
            data.fill(mp);

            killRanks.Add(data);
        }
    }

    public override string ToString()
    {
        return "killRanks count : " + killRanks.Count;
    }
}

public class S2C27001 : ScBase
{
    public byte retCode;
    public uint star;
    public uint round_max_score;
    public uint round_max_kill;
    public uint round_max_multi_kill;

    private short count;

    public S2C27001()
        : base(27001)
    { }

    public override void fill(MsgPacket mp)
    {
        // retCode comes first as a byte; the four uints after it are read whatever its value, so
        // fill assumes the full body is present even on failure.
        retCode = mp.readByte();
        star = mp.readUint();
        round_max_score = mp.readUint();
        round_max_kill = mp.readUint();
        round_max_multi_kill = mp.readUint();
    }

    public override string ToString()
    {
        return "retCode " + retCode + ",star : " + star + ",round_max_score : " + round_max_score + ",round_max_kill : " + round_max_kill + ",round_max_multi_kill : " + round_max_multi_kill;
    }
}

public class S2C27002 : ScBase
{
    public uint star;
    public uint super_god_sum;
    public uint champion_sum;
    public uint score_sum;
    public uint round_max_kill;
    public uint round_max_multi_kill;
    public uint play_times;
    public uint kill_sum;

    private short count;

    public S2C27002()
        : base(27002)
    { }

    public override void fill(MsgPacket mp)
    {
        // No return code: the body is eight uints, read in the declared field order from star to
        // kill_sum.
        star = mp.readUint();
        super_god_sum = mp.readUint();
        champion_sum = mp.readUint();
        score_sum = mp.readUint();
        round_max_kill= mp.readUint();
        round_max_multi_kill = mp.readUint();
        play_times = mp.readUint();
        kill_sum = mp.readUint();
    }

    public override string ToString()
    {
        return "star: " + star + "super_god_sum: " + super_god_sum + "champion_sum: " + champion_sum + "score_sum: " + score_sum + "round_max_kill: " + round_max_kill + "round_max_multi_kill: " + round_max_multi_kill + ",play_times : " + play_times + ",kill_sum : " + kill_sum;
    }
}

public class S2C27003 : ScBase
{
    public uint user_id;
    public uint score;
    public string username;

    private short count;

    public S2C27003()
        : base(27003)
    { }

    public override void fill(MsgPacket mp)
    {
        // Reads one record of user_id, score and username rather than a count-prefixed list.
        user_id = mp.readUint();
        score = mp.readUint();
        username = mp.readString();
    }

    public override string ToString()
    {
        return "user_id: " + user_id + "score: " + score + "username: " + username;
    }
}

public class S2C29001 : ScBase
{
    public byte retCode;
    public uint head;

    private short count;

    public S2C29001()
        : base(29001)
    { }

    public override void fill(MsgPacket mp)
    {
        // head is read after retCode whatever retCode holds.
        retCode = mp.readByte();
        head = mp.readUint();
    }

    public override string ToString()
    {
        return "retCode " + retCode + ",head : " + head;
    }
}
