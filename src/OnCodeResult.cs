/// <summary>
/// ImplResult 收到原生层结果码后的回调。
/// </summary>
public delegate void OnCodeResult(int code);
