/*
 * Maps server reply command IDs to the names of their S2C message classes, each name being "S2C"
 * followed by the ID, for example 27001 to "S2C27001".
 */
using System.Collections.Generic;

public class Commands
{
   /// <summary>
   /// Public and mutable, so entries can be added or replaced after construction; reading an
   /// unlisted ID through the indexer throws KeyNotFoundException.
   /// </summary>
   public Dictionary<int,string> commandMap = new Dictionary<int,string>();
   public Commands()
    {
        commandMap[10002] = "S2C10002";//my登录
        commandMap[10010] = "S2C10010";//昵称检查返回
        commandMap[10011] = "S2C10011";//昵称设置
        commandMap[10100] = "S2C10100";//元宝值
        commandMap[25002] = "S2C25002";//段位排行
        commandMap[25004] = "S2C25004";//击杀排行
        commandMap[25006] = "S2C25006";//周击杀排行
        commandMap[25008] = "S2C25008";//月击杀排行
        commandMap[27001] = "S2C27001";//提交战绩返回
        commandMap[27002] = "S2C27002";//获取战绩返回
        commandMap[27003] = "S2C27003";//每个角色的本周胜场......
        commandMap[29001] = "S2C29001";//修改头像返回
    }

    #region signle case

    /// <summary>
    /// Created on the first read and reused afterward, so the constructor fills the map once.
    /// </summary>
    public static Commands Instance
    {
        get
        {
            if (instance == null)
            {
               instance = new Commands();
            }
            return instance;
        }
    }
    private static Commands instance = null;

    #endregion
}
