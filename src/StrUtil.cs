/*
 * String helpers: a validity test that also rejects the literal text "null", parsers that turn
 * comma-separated text into a Vector3 or a DateTime, and a random display name built from
 * NameConfig keys translated through LanguageManager.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// string类型工具类
/// </summary>
public class StrUtil
{
    /// <summary>
    /// 判断字符串是否合法
    /// </summary>
    /// <param name="value">输入字符串</param>
    public static bool IsInvalideString(string value)
    {
        // The comparison is case-sensitive, so "NULL" counts as valid.
        return string.IsNullOrEmpty(value) || value == "null";
    }

    /// <summary>
    /// 字符串转换成Vector3格式
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static Vector3 StrToVec3(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return Vector3.zero;
        }
        // Example: "(1.5,2,3)" loses its parentheses and splits into three parts. A part that
        // fails to parse becomes 0, while fewer than three parts throws IndexOutOfRangeException.
        str = str.Trim("()".ToCharArray());
        string[] coord = str.Split(',');
        float x;
        float.TryParse(coord[0], out x);
        float y;
        float.TryParse(coord[1], out y);
        float z;
        float.TryParse(coord[2], out z);
        return new Vector3(x, y, z);
    }

    /// <summary>
    /// 字符串转换时间
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static System.DateTime StringToTime(string str)
    {
        if (string.IsNullOrEmpty(str))
            return System.DateTime.MinValue;
        string[] times = str.Split(',');
        // Expects six comma-separated integers in the order year, month, day, hour, minute,
        // second. A non-number throws FormatException, and an out-of-range field throws
        // ArgumentOutOfRangeException.
        return new System.DateTime(int.Parse(times[0]), int.Parse(times[1]), int.Parse(times[2]), int.Parse(times[3]), int.Parse(times[4]), int.Parse(times[5]), 0);
    }

    /// <summary>
    /// 取头像名字
    /// </summary>
    public static string GetName()
    {
        Dictionary<string, NameConfig> names = NameConfig.Get();
        List<string> ids = new List<string>(names.Keys);
        // Random.Range with ints excludes the upper bound, so the index lies in 0..Count-1. An
        // empty table gives index 0 and the lookup throws.
        string id = ids[Random.Range(0, ids.Count)];
        return GetConfigName(names[id]);
    }

    private static string GetConfigName(NameConfig nameConfig)
    {
        // A null config yields "Pop" followed by 0 to 999 with no zero padding, for example
        // "Pop7".
        if (nameConfig == null)
        {
            //配置表数据异常时，用pop+3位随机数
            return "Pop" + Random.Range(0, 1000);
        }
        //正常情况
        string[] key1 = nameConfig.NameKey1.Split('|');
        string[] key2 = nameConfig.NameKey2.Split('|');
        string str1 = LanguageManager.GetLanguage(key1[Random.Range(0, key1.Length)]);
        string str2 = LanguageManager.GetLanguage(key2[Random.Range(0, key2.Length)]);
        //如果字数超过14个字，就只取一段
        if (str1.Length + str2.Length > 14)
        {
            // Example: if str1 has 8 characters and str2 has 7, the total of 15 exceeds 14, so
            // only str1 is returned.
            return str1;
        }
        return str1 + str2;
    }
}
