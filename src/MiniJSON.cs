using LitJson;

/// <summary>
/// 把 Hashtable 等对象转成 json 字符串（分享结果日志用）。
/// </summary>
public class MiniJSON
{
    public static string jsonEncode(object json)
    {
        return JsonMapper.ToJson(json);
    }
}
