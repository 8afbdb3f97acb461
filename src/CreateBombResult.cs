/// <summary>
/// 放炸弹的结果
/// </summary>
public enum CreateBombResult
{
    OK,
    Invalid,
    Repetition,
}
