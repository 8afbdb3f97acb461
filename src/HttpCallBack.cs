using LitJson;

/// <summary>
/// HttpClient 请求返回后的回调，参数为解析好的 json 数据。
/// </summary>
public delegate void HttpCallBack(JsonData data);
