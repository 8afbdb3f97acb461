/// <summary>
/// Holds one condition as a type Key and a Value; Star is type 1.
/// </summary>
public class GoodsConditionVo
{
    public static readonly int Star = 1;

    public int Key;//条件类型
    public int Value;//条件值
}
