/*
 * Keeps every skill cast through ReqCastSkill in one list, updates the running ones and drops
 * those that have stopped.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillMgr : Singleton<SkillMgr>
{

    public System.Collections.Generic.List<Skill> Skills = new System.Collections.Generic.List<Skill>();

    public SkillMgr()
    {
    }

    public bool ReqCastSkill(SkillConfig skillCfg, Player player)
    {
        bool rs = false;
        if (skillCfg != null)
        {
            Skill skill = new Skill(skillCfg, player);

            rs = skill.Begin();
            // The skill is added even when Begin fails; the next Update removes it.
            Skills.Add(skill);
        }
        return rs;
        
        
    }

    public void Update()
    {
        int i = 0;
        while (i < Skills.Count)
        {
            if (Skills[i].IsRunning)
            {
                Skills[i].Update();
                i++;
            }
            else
            {
                // i is not advanced here, because RemoveAt shifts the next skill into slot i.
                Skills.RemoveAt(i);
            }

        }
    }

    public void Clear()
    {
        for (var i = 0; i < Skills.Count; i++)
        {
            Skills[i].End();
        }
       
        Skills.Clear();
    }
}
