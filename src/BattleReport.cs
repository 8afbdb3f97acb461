/// <summary>
/// 战斗信息
/// </summary>
public class BattleReport
{
    /// <summary>
    /// 之前星数
    /// </summary>
    public int OldStar
    {
        // The values are set only through the constructor.
        get;
        private set;
    }

    /// <summary>
    /// 之后星数
    /// </summary>
    public int NewStar
    {
        get;
        private set;
    }

    /// <summary>
    /// 金豆数量
    /// </summary>
    public int GoldBean
    {
        get;
        private set;
    }

    /// <summary>
    /// 分数
    /// </summary>
    public int Score
    {
        get;
        private set;
    }

    public BattleReport(int oldStar, int newStar, int goldBean, int score)
    {
        this.OldStar = oldStar;
        this.NewStar = newStar;
        this.GoldBean = goldBean;
        this.Score = score;
    }
}
