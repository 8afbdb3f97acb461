using UnityEngine;

    public class RankTipsPanel : UIBase
    {
        private GameObject block;
        private GameObject lost;
        private GameObject win;
        private UILabel rank;

        private int oldStar;
        private int newStar;

        public RankTipsPanel()
        {
        }

        public override void Init()
        {
            base.Init();
            block = _OPLogicBase.GetGameObject("Block");
            lost = _OPLogicBase.GetGameObject("lost");
            win = _OPLogicBase.GetGameObject("win");
            rank = _OPLogicBase.GetGameObject("rank").GetComponent<UILabel>();
        }

        private void AddEvent()
        {
            UIEventListener.Get(block).onClick = this.OnNextPanelClick;
        }

        private void RemoveEvent()
        {
            UIEventListener.Get(block).onClick = null;
        }

        public override void ShowUI(string uiName, object arg = null)
        {
            base.ShowUI(uiName);
            oldStar = (arg as int[])[0];
            newStar = (arg as int[])[1];
            win.SetActive(newStar > oldStar);
            lost.SetActive(newStar<=oldStar);
            rank.text = "第" + Singleton<PlayerMgr>.Instance.CurHero.DataModel.CurrentRank + "名";
            AddEvent();
        }

        public override void CloseUI()
        {
            base.CloseUI();
            RemoveEvent();
        }

        private void OnNextPanelClick(GameObject go)
        {
            Singleton<UIManager>.Instance.CloseUI(GamePanelResName.RankTipsPanel);
            if (newStar > oldStar || newStar < oldStar)
            {
                if(newStar > oldStar)
                {
                    SoundManager.instance.PlayEffectSound(SoundType.LevelUp);
                }
                else
                {
                    SoundManager.instance.PlayEffectSound(SoundType.LevelDown);
                }
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.LevelTipsPanel, new int[] { oldStar, newStar });   
            }
            else
            {
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.EndPanel);
            }
        }
    }
