/*
 * Static helpers for game math and platform plumbing. They cover tolerance-based vector equality,
 * snapping an x–z direction to four or eight grid directions, turning a star total into a level
 * via LevelConfig, and MD5-hashing a file. They also build per-platform data paths, produce a Unix
 * timestamp and estimate the display width of mixed-width text. No mutable state is kept; only the
 * read-only constants are shared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

/// <summary>
/// 与数学有关的一些帮助类
/// </summary>
public class MathUtil
{
    public const float EPSILON = 0.00001f;//float最小精度
    public const float MINUSEPSILON = -0.00001f;
    public readonly static DateTime date1970 = new DateTime(1970, 1, 1);

    public static bool IsZero(Vector3 v) { return Equal(v, Vector3.zero); }
    public static bool Equal(Vector3 v0, Vector3 v1)
    {
        float x = v0.x - v1.x;
        float y = v0.y - v1.y;
        float z = v0.z - v1.z;
        // Compares per axis, not by distance: (0.00001, 0, 0) against zero passes because the
        // bounds are inclusive, while 0.00002 on any one axis fails.
        return x <= EPSILON && x >= MINUSEPSILON && y <= EPSILON && y >= MINUSEPSILON && z <= EPSILON && z >= MINUSEPSILON;
    }

    /// <summary>
    /// Snaps a direction to the nearest of the four axis directions on the x–z plane. It writes ±1
    /// or 0 into x and z and leaves y as it was.
    /// </summary>
    public static Vector3 CheckSkillDir(Vector3 dir)
    {
        if (dir.z > 0)
        {
            // When z > 0 the angle is measured from +x and truncated to an int. Example: (1,0,2)
            // is about 63 degrees from +x, which falls in the 45–134 band, so it becomes (0,0,1).
            int angle = (int)Vector3.Angle(dir, Vector3.right);
            if (angle < 45)
            {
                dir.x = 1;
                dir.z = 0;
            }
            else if (angle >= 45 && angle < 135)
            {
                dir.x = 0;
                dir.z = 1;
            }
            else if (angle >= 135 && angle < 180)
            {
                dir.x = -1;
                dir.z = 0;
            }
        }
        else
        {
            // With z = 0 and x > 0, the angle to -x is 180, which no band covers, so such a vector
            // comes back unchanged.
            int angle2 = (int)Vector3.Angle(dir, Vector3.left);
            if (angle2 < 45)
            {
                dir.x = -1;
                dir.z = 0;
            }
            else if (angle2 >= 45 && angle2 < 135)
            {
                dir.x = 0;
                dir.z = -1;
            }
            else if (angle2 >= 135 && angle2 < 180)
            {
                dir.x = 1;
                dir.z = 0;
            }
        }
        return dir;
    }

    /// <summary>
    /// Works like CheckSkillDir but with eight outcomes. Each axis owns a 30-degree sector (15 each
    /// side) and each diagonal a 60-degree one, and diagonals come out unnormalized, as in (1,0,1).
    /// </summary>
    public static Vector3 CheckMoveDir(Vector3 dir)
    {
        if (dir.z > 0)
        {
            int angle = (int)Vector3.Angle(dir, Vector3.right);
            // Example: (2,0,1) is about 26 degrees from +x, which falls in 15–74, so it becomes
            // (1,0,1).
            if (angle < 15)
            {
                dir.x = 1;
                dir.z = 0;
            }
            else if (angle>=15&&angle < 75)
            {
                dir.x = 1;
                dir.z = 1;
            }
            else if (angle>=75&&angle < 105)
            {
                dir.x = 0;
                dir.z = 1;
            }
            else if (angle>=105&&angle < 165)
            {
                dir.x = -1;
                dir.z = 1;
            }
            else if (angle >= 165 && angle < 180)
            {
                dir.x = -1;
                dir.z = 0;
            }
        }
        else
        {
            int angle2 = (int)Vector3.Angle(dir, Vector3.left);
            if (angle2 < 15)
            {
                dir.x = -1;
                dir.z = 0;
            }
            else if (angle2>=15&&angle2 < 75)
            {
                dir.x = -1;
                dir.z = -1;
            }
            else if(angle2>=75&&angle2 < 105)
            {
                dir.x = 0;
                dir.z = -1;
            }
            else if(angle2>=105&&angle2 < 165)
            {
                dir.x = 1;
                dir.z = -1;
            }
            else if (angle2 >= 165&&angle2 < 180)
            {
                dir.x = 1;
                dir.z = 0;
            }
        }
        return dir;
    }

    /// <summary>
    /// 掩错 距离最近的水平或垂直方向
    /// </summary>
    public static Vector3 MakeStraight(Vector3 dir)
    {
        // Snaps only directions close to an axis. Because the angle is truncated to an int, 5.9
        // degrees counts as 5 and snaps, while anything between the bands is returned untouched.
        if (dir.z > 0)
        {
            int angle = (int)Vector3.Angle(dir, Vector3.right);
            if (angle <= 5)
            {
                dir.x = 1;
                dir.z = 0;
            }
            else if (angle >= 85 && angle <= 95)
            {
                dir.x = 0;
                dir.z = 1;
            }
            else if (angle >= 175)
            {
                dir.x = -1;
                dir.z = 0;
            }
        }
        else
        {
            int angle2 = (int)Vector3.Angle(dir, Vector3.left);
            if (angle2 <= 5)
            {
                dir.x = -1;
                dir.z = 0;
            }
            else if (angle2 >= 85 && angle2 <= 95)
            {
                dir.x = 0;
                dir.z = -1;
            }
            else if (angle2 >= 175)
            {
                dir.x = 1;
                dir.z = 0;
            }
        }
        return dir;
    }

    /// <summary>
    /// 通过总星计算当前级别，当前剩余星数，当前级别配置
    /// </summary>
    public static void GetLevel(uint totalStar, out uint level, out uint star, out LevelConfig curCfg)
    {
        // Walks the LevelConfig entries in the dictionary's enumeration order, subtracting each
        // level's Stars while the remaining stars exceed it.
        Dictionary<int, LevelConfig> cfgs = LevelConfig.Get();
        star = totalStar;
        level = 1;
        // These defaults stand when the table is empty: level 1, all stars, and whatever
        // LevelConfig.Get(1) returns.
        curCfg = LevelConfig.Get(1);
        foreach (KeyValuePair<int, LevelConfig> pair in cfgs)
        {
            level = (uint)pair.Value.Id;
            curCfg = pair.Value;
            // Example with levels needing 3 and 5 stars and a totalStar of 7: 7 > 3 leaves 4 at
            // level 1, then 4 is not above 5, giving level 2 with 4 stars. A total of exactly 3
            // stays at level 1 with 3 stars. A total beyond every level ends on the last entry
            // with the leftover stars.
            if (star > pair.Value.Stars)
            {
                star -= pair.Value.Stars;
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// 计算文件md5值
    /// </summary>
    public static string md5file(string file)
    {
        try
        {
            FileStream fs = new FileStream(file, FileMode.Open);
            System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] retVal = md5.ComputeHash(fs);
            fs.Close();

            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < retVal.Length; i++)
            {
                // Each byte becomes two lowercase hex digits, giving a 32-character string for
                // MD5's 16 bytes.
                sb.Append(retVal[i].ToString("x2"));
            }
            return sb.ToString();
        }
        catch (Exception ex)
        {
            // Any failure, such as a missing file, is rethrown as a plain Exception carrying only
            // the original message.
            throw new Exception("md5file() fail, error:" + ex.Message);
        }
    }

    /// <summary>
    /// 获取外部路径
    /// </summary>
    public static string DataPath
    {
        get
        {
            string dataPath = string.Empty;
            switch (Application.platform)
            {
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.OSXEditor:
                    // In the editor the cache sits in _LocalAssetBundlesCache beside the Assets
                    // folder, with backslashes turned into forward slashes; players use
                    // persistentDataPath. Both paths end with the game name and a slash.
                    dataPath = (Path.Combine(Path.Combine(Application.dataPath, ".."), "_LocalAssetBundlesCache")).Replace("\\", "/") + "/" + CommonValue.GameName + "/";
                    break;
                default:
                    dataPath = Application.persistentDataPath + "/" + CommonValue.GameName + "/";
                    break;

            }
            return dataPath;
        }
    }

    /// <summary>
    /// 获取内部路径
    /// </summary>
    public static string GameContentPath
    {
        get
        {
            string gameContentPath = string.Empty;
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    // On Android the bundled content lives inside the APK, so the path is a
                    // jar:file URL into its assets folder.
                    gameContentPath = "jar:file://" + Application.dataPath + "!/assets/" + GetPlatformDir(Application.platform) + "/";
                    break;
                case RuntimePlatform.IPhonePlayer:
                    gameContentPath = Application.dataPath + "/Raw/" + GetPlatformDir(Application.platform) + "/";
                    break;
                default:
                    // For platforms where GetPlatformDir returns null, string concatenation treats
                    // null as empty, producing a path ending in StreamingAssets//.
                    gameContentPath = Application.dataPath + "/StreamingAssets/" + GetPlatformDir(Application.platform) + "/";
                    break;
            }
            return gameContentPath;
        }
    }

    public static string GetPlatformDir(RuntimePlatform platform)
    {

        switch (platform)
        {
            case RuntimePlatform.Android:
                return "Android";

            case RuntimePlatform.IPhonePlayer:
                return "iOS";

            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.WindowsPlayer:
                return "Windows";

            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXPlayer:
                return "OSX";

            default:
                return null;
        }
    }

    /// <summary>
    /// 获取时间戳（秒）
    /// </summary>
    /// <returns></returns>
    public static int GetTimeStamp()
    {
        // Casting TotalSeconds to int drops the fractional part of the second.
        TimeSpan ts = (DateTime.UtcNow - date1970);
        // DateTime.UtcNow is UTC time, so the result is UTC seconds whatever the
        // device's time zone.
        return (int)ts.TotalSeconds;
    }

    /// <summary>
    /// 实际获取的长度应该要比文本的长度长，因为文本有中英文之分，读取长度和字节长度比较，字节长度比较合适
    /// </summary>
    /// <param name="cnMultiple">中文系数</param>
    public static int GetTextViewLength(string text,float cnMultiple=1)
    {
        if (string.IsNullOrEmpty(text)) return 0;
        int length = text.Length;//文本字符串长度
        int numB = System.Text.Encoding.UTF8.GetByteCount(text); //字节长度
        // Example: "ab中文" has length 4 and 8 UTF-8 bytes, so (8-4)/2 = 2, and with cnMultiple 1
        // the result is 6. The halving is integer division done before the multiply, so a one-byte
        // surplus, such as from é, adds nothing.
        return Mathf.RoundToInt((numB - length) / 2 * cnMultiple) + length;
    }
}
