/// <summary>
/// Defines the client-to-server requests. Each passes its command ID to the CsBase constructor and
/// overrides fill to serialize its fields into the inherited buffer after base.fill. The write
/// order in each fill is the wire order, so fields must keep the sequence and types (string, byte,
/// uint) the server reads; reordering or retyping one field shifts every later value. Requests
/// without fields, such as C2S10011 or the ranking queries, send only what base.fill writes.
/// </summary>
public class C2S10002:CsBase
{
    public string platform;
    public string openid;
    public string username;
    public byte sex;
    public byte age;

    public C2S10002()
        : base(10002)
    { }
    public override void fill()
    {
        // Runs first so anything CsBase writes comes before the body fields below.
        base.fill();

        MsgPacketUtil.write(buffer, platform);
        MsgPacketUtil.write(buffer, openid);
        MsgPacketUtil.write(buffer, username);
        // The field types decide which MsgPacketUtil.write is called, so changing sex or age from
        // byte changes what goes on the wire.
        MsgPacketUtil.write(buffer, sex);
        MsgPacketUtil.write(buffer, age);
    }

    public override string ToString()
    {
        return "platform : " + platform + ",openid : " + openid + ",username : " + username + ",sex : " + sex + ",age : " + age;
    }
}

public class C2S10010 : CsBase
{
    /// <summary>
    /// All three are sent as uint; any left unset go out as 0.
    /// </summary>
    public uint userId;
    public uint countryId;
    public uint provinceId;

    public C2S10010()
        : base(10010)
    { }
    public override void fill()
    {
        base.fill();

        MsgPacketUtil.write(buffer, userId);
        MsgPacketUtil.write(buffer, countryId);
        MsgPacketUtil.write(buffer, provinceId);
    }
}

public class C2S10011 : CsBase
{
    public C2S10011()
        : base(10011)
    { }
    public override void fill()
    {
        // Sends nothing beyond base.fill; this request has no body of its own.
        base.fill();
    }
}

public class C2S10100 : CsBase
{
    public C2S10100()
        : base(10100)
    { }
    public override void fill()
    {
        base.fill();
    }

    public override string ToString()
    {
        // Returns a fixed name because there are no fields to show.
        return "C2S10100";
    }
}

public class C2S25002 : CsBase
{
    public C2S25002()
        : base(25002)
    { }
    public override void fill()
    {
        base.fill();
    }

    public override string ToString()
    {
        return "C2S25002";
    }
}

public class C2S25004 : CsBase
{
    public C2S25004()
        : base(25004)
    { }
    public override void fill()
    {
        base.fill();
    }

    public override string ToString()
    {
        return "C2S25004";
    }
}
public class C2S25006 : CsBase
{
    public C2S25006()
        : base(25006)
    { }
    public override void fill()
    {
        base.fill();
    }

    public override string ToString()
    {
        return "C2S25006";
    }
}
public class C2S25008 : CsBase
{
    public C2S25008()
        : base(25008)
    { }
    public override void fill()
    {
        base.fill();
    }

    public override string ToString()
    {
        return "C2S25008";
    }
}

public class C2S27001 : CsBase
{
    public uint rank;
    public uint kill_times;
    public uint die_times;
    public uint multi_kill_times;
    public uint score;
    public byte is_super_god;

    public C2S27001()
        : base(27001)
    { }
    public override void fill()
    {
        base.fill();

        MsgPacketUtil.write(buffer, rank);
        MsgPacketUtil.write(buffer, kill_times);
        MsgPacketUtil.write(buffer, die_times);
        MsgPacketUtil.write(buffer, multi_kill_times);
        MsgPacketUtil.write(buffer, score);
        // Written after the five uint fields, so the body is five uints followed by one byte.
        MsgPacketUtil.write(buffer, is_super_god);
    }

    public override string ToString()
    {
        return "rank : " + rank + ",kill_times : " + kill_times + ",die_times : " + die_times + ",multi_kill_times : " + multi_kill_times + ",score : " + score + ",is_super_god : " + is_super_god;
    }
}

public class C2S27002 : CsBase
{
    public C2S27002()
        : base(27002)
    { }
    public override void fill()
    {
        base.fill();
    }

    public override string ToString()
    {
        return "C2S27002";
    }
}

public class C2S27003 : CsBase
{
    public C2S27003()
        : base(27003)
    { }
    public override void fill()
    {
        base.fill();
    }

    public override string ToString()
    {
        return "C2S27003";
    }
}

public class C2S29001 : CsBase
{
    public uint head;

    public C2S29001()
        : base(29001)
    { }
    public override void fill()
    {
        base.fill();
        // The whole body is the single uint head.
        MsgPacketUtil.write(buffer, head);
    }

    public override string ToString()
    {
        return "head : " + head;
    }
}
