/// <summary>
/// 关系列表总数变化的回调。
/// </summary>
public delegate void OnTotalChanged(int index);
