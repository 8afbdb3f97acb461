/// <summary>
/// http 请求返回的 result
/// </summary>
public enum HttpRequest
{
    REQUEST_SUCCESS = 1,
}
