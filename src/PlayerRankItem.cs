/// <summary>
/// Fills one row of a match ranking from a Player plus the rank, score and gold-bean values passed
/// in. The top three ranks show a medal sprite instead of the number. The hero's row gets its own
/// background and the local avatar, and a streak above ten shows the god badge in place of MVP. The
/// follow button only shows a not-available message.
/// </summary>
public class PlayerRankItem : RankItem
    {
        public override void SetObj(UnityEngine.GameObject obj)
        {
            base.SetObj(obj);
            // friend is bound by RankItem.Bind during base.SetObj, so the base call must come
            // first.
            UIEventListener.Get(friend, true).onClick = OnDoFollow;
        }

        private void OnDoFollow(UnityEngine.GameObject go)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("功能未开放!", PopType.Common);
        }

        public void SetData(int rank, int score, int goldBean, Player player)
        {
            rankLbl.text = rank.ToString();
            nameLbl.text = player.PlayerName;
            pointLbl.text = player.DataModel.BattlePoint.ToString();
            killcountLbl.text = player.DataModel.KillCount.ToString();
            deadcountLbl.text = player.DataModel.BeKillCount.ToString();
            continuousLbl.text = player.DataModel.MaxContinuousKillCount.ToString();
            goldBeanLbl.text = goldBean.ToString();
            scoreLbl.text = score.ToString();

            bool isHero = player.Type == UnitType.Hero;
            heroBG.enabled = isHero;
            otherBG.enabled = !isHero;

            // Exactly one of the number and the three medals is enabled: rank 2 enables only
            // twosp, while rank 4 or 0 shows only the number.
            onesp.enabled = rank == 1;
            twosp.enabled = rank == 2;
            threesp.enabled = rank == 3;
            rankLbl.enabled = rank < 1 || rank > 3;

            RefreshUserIcon(player);

            // A streak of 11 or more shows god and hides MVP even at rank 1; otherwise MVP marks
            // rank 1.
            if (player.DataModel.MaxContinuousKillCount > 10)
            {
                godSp.enabled = true;
                mvpSp.enabled = false;
            }
            else
            {
                godSp.enabled = false;
                mvpSp.enabled = rank == 1;
            }
        }

        private void RefreshUserIcon(Player player)
        {
            if (player.Type == UnitType.Hero)
            {
                int iconIndex = LocalDataMgr.Touxiang;
                // Avatar values 1 to 6 map to sprites; any other value keeps the current sprite.
                if (iconIndex >= 1 && iconIndex <= 6)
                {
                    userIcon.spriteName = "y-touxiang" + iconIndex;
                }
            }
            else
            {
                // Picks from indices 0 to 4 on every call, so another player's icon can change
                // each time the row is filled.
                userIcon.spriteName = CommonValue.randomIconNames[UnityEngine.Random.Range(0, 5)];
            }
        }

        public override void Destroy()
        {
            base.Destroy();
            if (opLogicBase.m_gameObj != null)
            {
                // Unparents the object, destroys it immediately and nulls the reference, so a
                // second Destroy skips this block.
                opLogicBase.m_gameObj.transform.parent = null;
                UnityEngine.Object.DestroyImmediate(opLogicBase.m_gameObj);
                opLogicBase.m_gameObj = null;
            }
        }
    }
