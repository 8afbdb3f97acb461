/*
 * Holds read-only resource names that pop-up panels are loaded by, one string per panel.
 */
using UnityEngine;

public class GamePopItemResName
{    
    public static readonly string WARNING = "WarningPopPanel";
    public static readonly string COMMON = "PopPanel";
    public static readonly string KILLTIPS = "KillTipsPanel";
    public static readonly string KILL = "KillPanel";
}
