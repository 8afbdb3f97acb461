/// <summary>
/// Shows the player's current tier from the stored star total. MathUtil.GetLevel splits
/// LocalDataMgr.Star into a tier index, the stars within that tier and the tier's config. The
/// config supplies the name, the icon, and the promotion and demotion descriptions. Stars are drawn
/// with seven toggles, Item1 to Item7, used through three overlapping lists so that smaller sets
/// sit in the middle. From tier index 12 upward, a number label replaces the toggles.
/// </summary>
public class LevelDescriptionPanel : UIBase
    {
        private UnityEngine.GameObject closeBtn;
        private UILabel desLbl;
        private UISprite levelIcon;
        /// <summary>
        /// Item3 to Item5, the middle three of the seven toggles.
        /// </summary>
        private System.Collections.Generic.List<UIToggle> Star3s;
        /// <summary>
        /// Item2 to Item6.
        /// </summary>
        private System.Collections.Generic.List<UIToggle> Star5s;
        /// <summary>
        /// All seven toggles; this list is also used to hide every toggle before each refresh.
        /// </summary>
        private System.Collections.Generic.List<UIToggle> Star7s;
        private UILabel starTips;

        private UILabel levelLbl;

        public override void Init()
        {
            base.Init();
            closeBtn = _OPLogicBase.GetGameObject("CloseBtn");
            desLbl = _OPLogicBase.GetGameObject("DesLbl").GetComponent<UILabel>();
            levelIcon = _OPLogicBase.GetGameObject("levelIcon").GetComponent<UISprite>();

            Star3s = new System.Collections.Generic.List<UIToggle>();
            for (int i = 3; i <= 5; i++)
            {
                Star3s.Add(_OPLogicBase.GetGameObject("Item" + i).GetComponent<UIToggle>());
            }

            Star5s = new System.Collections.Generic.List<UIToggle>();
            for (int i = 2; i <= 6; i++)
            {
                Star5s.Add(_OPLogicBase.GetGameObject("Item" + i).GetComponent<UIToggle>());
            }

            Star7s = new System.Collections.Generic.List<UIToggle>();
            for (int i = 1; i <= 7; i++)
            {
                Star7s.Add(_OPLogicBase.GetGameObject("Item" + i).GetComponent<UIToggle>());
            }

            starTips = _OPLogicBase.GetGameObject("starTips").GetComponent<UILabel>();
            levelLbl = _OPLogicBase.GetGameObject("levelLbl").GetComponent<UILabel>();
        }

        private void AddEvent()
        {
            UIEventListener.Get(closeBtn, true).onClick = OnCloseBtnClick;
        }

        private void RemoveEvent()
        {
            UIEventListener.Get(closeBtn, true).onClick = null;
        }

        public override void ShowUI(string uiName, object arg = null)
        {
            base.ShowUI(uiName, null);
            InitLevel();
            AddEvent();
        }

        public override void CloseUI()
        {
            base.CloseUI();
            RemoveEvent();
        }

        private void OnCloseBtnClick(UnityEngine.GameObject go)
        {
            Singleton<UIManager>.Instance.CloseUI(GamePanelResName.LevelDescriptionPanel);
        }

        private void InitLevel()
        {
            LevelConfig config;
            uint levelIndex;
            uint starCount;
            MathUtil.GetLevel((uint)LocalDataMgr.Star, out levelIndex, out starCount, out config);
            // Promotion text and demotion text, on two lines.
            desLbl.text = string.Format("段位升星：{0}\r\n段位降星：{1}", config.Desc1, config.Desc2);

            for (int i = 0; i < 7; i++)
            {
                Star7s[i].gameObject.SetActive(false);
            }

            // From index 12 the star count is shown as text, e.g. 4 stars gives "4星".
            if (levelIndex >= 12u)
            {
                starTips.gameObject.SetActive(true);
                starTips.text = starCount + "星";
            }
            else
            {
                starTips.gameObject.SetActive(false);
                System.Collections.Generic.List<UIToggle> stars = null;
                // Uses the first set large enough for config.Stars; above 7, no toggles are shown.
                if (config.Stars <= 3u)
                {
                    stars = Star3s;
                }
                else if (config.Stars <= 5u)
                {
                    stars = Star5s;
                }
                else if (config.Stars <= 7u)
                {
                    stars = Star7s;
                }

                if (stars != null)
                {
                    for (int i = 0; i < stars.Count; i++)
                    {
                        stars[i].gameObject.SetActive(true);
                        // Ticks the first starCount toggles: a 5-star tier with starCount 2 shows
                        // Item2 to Item6, with Item2 and Item3 on.
                        stars[i].value = starCount > i;
                    }
                }
            }

            levelLbl.text = config.Name;
            levelIcon.spriteName = config.Icon;
        }
    }
