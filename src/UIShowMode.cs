/// <summary>
/// 界面关闭时的处理方式：active 只隐藏，destroy 销毁
/// </summary>
public enum UIShowMode
{
    active,
    destroy,
}
