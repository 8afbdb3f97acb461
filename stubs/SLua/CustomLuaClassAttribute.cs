// Stand-in for SLua's CustomLuaClassAttribute: marks a class the Lua scripts can use (registered as a global by its name).
using System;

namespace SLua
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    public class CustomLuaClassAttribute : Attribute
    {
    }
}
