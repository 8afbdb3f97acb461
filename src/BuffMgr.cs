/*
 * Keeps the live buffs of all players in one list and drives their lifetimes. AddBuff restarts a
 * buff the player already has, and a different buff ends that player's earlier buffs before the
 * new one begins. Update, which a caller must run each frame, ticks buffs that have time left and
 * ends the rest through RemoveBuff, which calls OnEnd before taking the buff out of the list.
 */
using System.Collections.Generic;

public class BuffMgr : Singleton<BuffMgr>
{
    List<Buff> buffs = null;

    public BuffMgr()
    {
        buffs = new List<Buff>();
    }

	#region api
    /// <summary>
    /// 添加Buff
    /// </summary>
	public void AddBuff(int playerID, int buffID, int buffBallNum = 0, int buffBallPower = 0, float buffSpeed = 0f)
    {
        //如果已存在该Buff则进行刷新而不是叠加
		for (var i = 0; i < buffs.Count; i++)
        {
			// The match needs both the player and the config id, so the same buff id on another
			// player is a separate entry.
			if (buffs[i].PlayerID == playerID && buffs[i].Cfg.Id == buffID)
            {
                buffs[i].Reset();
                return;
            }
        }

        // The buff is created before older buffs are removed, so an unknown buff id returns early
        // and leaves the player's current buff in place.
        Buff buff = BuffFactory.Instance.CreateBuff(playerID, buffID, buffBallNum, buffBallPower, buffSpeed);
        //判断Buff实体是否创建成功
        if (buff == null)
            return;

        //赋值玩家
		buff.fighter = Singleton<PlayerMgr>.Instance.GetPlayer(playerID);

        //一个玩家获取新的Buff时移除其原有的Buff
        for (var i = 0; i < buffs.Count; i++)
        {
            if (buffs[i].PlayerID == playerID)
            {
                RemoveBuff(buffs[i]);
            }
        }

        //创建成功的附加到管理中的Buffs上
        buffs.Add(buff);

        //执行OnBegin
        buff.OnBegin();
    }

    /// <summary>
    /// OnEnd disposes the buff, so the object should not be reused after this call.
    /// </summary>
    public void RemoveBuff(Buff buff)
    {
        buff.OnEnd();
        buffs.Remove(buff);
    }

    public void Update()
    {
        if (buffs == null || buffs.Count <= 0)
            return;

        // i advances only when a buff is kept, because after a removal the next buff slides into
        // index i. With three buffs and the first expired, that buff is removed and the former
        // second one is checked at index 0.
        for(int i = 0; i < buffs.Count;)
        {
            if(buffs[i].LeftTime > 0)
            {
                buffs[i].Update();
                i++;
            }
            else
            {
                //移除效果
                RemoveBuff(buffs[i]);
            }
        }
    }

	public void ClearByPlayerID(int playerID){
		for (var i = 0; i < buffs.Count; i++) 
		{
			if (buffs [i].PlayerID == playerID) 
			{
				RemoveBuff (buffs [i]);
			}
		}
	}

    public void Clear()
    {
        for (var i = 0; i < buffs.Count; i++)
        {
            buffs[i].OnEnd();
        }
        buffs.Clear();
        // After Clear, the list is empty and this instance can take new buffs; Update returns
        // early.
        buffs = new List<Buff>();
    }
	#endregion
}
