// Stand-in for SLua's LuaSvrFlag: the options of LuaSvr.init.
namespace SLua
{
    public enum LuaSvrFlag
    {
        LSF_BASIC = 0,
    }
}
