/// <summary>
/// 特效类型
/// </summary>
public enum FxType
{
    BindingModel,
    HL_Skill,
    Loop,
    PipeLine,
    SingleWithoutFactor,
    Time,
}
